// 引用了但尚无内容的命名空间
namespace LogicEngine.Tools { }
namespace LogicEngine.Common { }
namespace LogicEngine.LogicData { }
namespace LogicEngine.CMD { }
namespace LogicEngine.Factorys { }
namespace LogicEngine.Managers.Version { }

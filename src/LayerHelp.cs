/*
 * Assigns one layer to a GameObject and all its descendants, by layer number or by layer name,
 * through a singleton reached via instance. Both overloads walk the hierarchy depth first, setting
 * each parent before recursing into its children, so the recursion depth equals the hierarchy
 * depth.
 */
using UnityEngine;




    /// <summary>
    /// Layer相关函数库
    /// </summary>
    public class LayerHelp
    {
        static LayerHelp _instance;

        static LayerHelp()
        {
            _instance = new LayerHelp();
        }
        LayerHelp()
        {
        }
        public static LayerHelp instance
        {
            get
            {
                return _instance;
            }
        }





    //===============================递归 开始 
        #region 递归相关设置函数,递归层次不要测试过深，对效率影响大
        /// <summary>
        /// 设置层级（递归设置）
        /// </summary>
        /// <param name="obj">Object.</param>
        /// <param name="layer">Layer.</param>
        public  void SetLayer_recursion(GameObject obj, int layer)
        {
            obj.layer = layer;
            // imax is read once before the loop, so each child index is visited exactly once per
            // node.
            for (int i = 0, imax = obj.transform.childCount; i < imax; ++i)
            {
                GameObject GO_child = obj.transform.GetChild(i).gameObject;
                SetLayer_recursion(GO_child, layer);
            }
        }
		/// <summary>
        /// 设置层级（递归设置）
        /// </summary>
        /// <param name="obj">Object.</param>
        /// <param name="_layerName">Layer name.</param>
        public  void SetLayer_recursion(GameObject obj, string _layerName)
        {
            // The name is looked up again at every node rather than once. LayerMask.NameToLayer
            // returns -1 for a name not defined in the project.
            obj.layer = LayerMask.NameToLayer(_layerName);
            for (int i = 0, imax = obj.transform.childCount; i < imax; ++i)
            {
                GameObject GO_child = obj.transform.GetChild(i).gameObject;
                SetLayer_recursion(GO_child, _layerName);
            }
        }
        #endregion
    //===============================递归 结束 
    }

/*
 * Builds name-keyed lookups of the scene's swappable models when Start runs, and lets other
 * scripts show one model from a group while hiding the rest of that group. Start hides every
 * object in listObject and in both prop lists. It keys listObject by object name into one
 * dictionary, and keys each prop list into its own inner dictionary. GetSelectListObject and
 * GetPropListObject first hide their whole group, then activate the requested object.
 * FromNameToGetObjcet only looks an object up and leaves visibility alone. Callers reach this
 * component through the static instance, which is set in Start, so they depend on Start having run
 * first.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 用于做正确场景
/// </summary>
public class AllModelData : MonoBehaviour {
    /// <summary>
    /// 替换模型列表
    /// </summary>
    public List<GameObject> listObject = new List<GameObject>();
    [Header("包扎类型")]
    public List<GameObject> baoZhaObjectList = new List<GameObject>();
    [Header("床类型")]
    public List<GameObject> bedObectList = new List<GameObject>();

    /// <summary>
    /// Assigned only while still null, so the first AllModelData whose Start runs becomes the
    /// shared instance.
    /// </summary>
    public static AllModelData instance = null;

    /// <summary>
    /// Holds references to the two public lists, not copies: index 0 is baoZhaObjectList and index
    /// 1 is bedObectList.
    /// </summary>
    public List<List<GameObject>> propModelList = new List<List<GameObject>>();
    Dictionary<string, GameObject> mListModelDic = new Dictionary<string, GameObject>();
    Dictionary<string, Dictionary<string, GameObject>> mPropModelDic = new Dictionary<string, Dictionary<string, GameObject>>();
    void Start()
    {
        if (instance == null)
            instance = this;

        for (int i = 0; i < listObject.Count; i++)
        {
            listObject[i].gameObject.SetActive(false);

            // With duplicate names the first object keeps the key, although every object in the
            // list is still hidden.
            if (!mListModelDic.ContainsKey(listObject[i].name))
            {
                mListModelDic.Add(listObject[i].name, listObject[i]);
            }
        }

        propModelList.Add(baoZhaObjectList);
        propModelList.Add(bedObectList);

        for (int j = 0; j < propModelList.Count; j++)
        {
            Dictionary<string, GameObject> propDic = new Dictionary<string, GameObject>();

            for (int k = 0; k < propModelList[j].Count; k++)
            {
                if (!propDic.ContainsKey(propModelList[j][k].name))
                {
                    propDic.Add(propModelList[j][k].name, propModelList[j][k]);
                }

                propModelList[j][k].gameObject.SetActive(false);
            }
            // The key comes from list position, so the bandage list is "baozha" and the bed list
            // is "Bed". Lookups are case-sensitive, and any list after the second would get no
            // key.
            if (j == 0)
                mPropModelDic.Add("baozha", propDic);
            else if (j == 1)
                mPropModelDic.Add("Bed", propDic);
        }
    }

    //场景物体操作接口
    public GameObject GetSelectListObject(string name) {
        for (int i = 0; i < listObject.Count; i++)
        {
            listObject[i].gameObject.SetActive(false);
        }

        if (mListModelDic.ContainsKey(name))
        {
            mListModelDic[name].gameObject.SetActive(true);
            return mListModelDic[name];
        }
        return null;
    }

    //提供外部调用，按名称获取本地物体
    public GameObject FromNameToGetObjcet(string name)
    {
        if (mListModelDic.ContainsKey(name))
            return mListModelDic[name];
        return null;

    }


    public GameObject GetPropListObject(string type, string name)
    {
        // Hides props in every list, not only in the requested type, so asking for a "Bed" model
        // also hides a shown "baozha" model.
        for (int j = 0; j < propModelList.Count; j++)
        {
            for (int k = 0; k < propModelList[j].Count; k++)
            {
                propModelList[j][k].gameObject.SetActive(false);
            }
        }

        // An unknown type or name returns null, but only after every prop has already been hidden.
        if (mPropModelDic.ContainsKey(type))
        {
            if (mPropModelDic[type].ContainsKey(name))
            {
                mPropModelDic[type][name].gameObject.SetActive(true);
                return mPropModelDic[type][name].gameObject;
            }
            return null;
        }
        return null;

    }

    //增加玩法----------------
    /// <summary>
    /// 设置所有物体boxcollider开关
    /// </summary>
    /// <param name="hasEnable">是否启用</param>
    public void FromNameToSetBoxcollideProp(string type , bool hasEnable)
    {
        if (mPropModelDic.ContainsKey(type)) {
            // Copies the keys into a list so they can be indexed by position; the loop bound is
            // the dictionary's count, so every index is valid.
            List<string> listString = new List<string>(mPropModelDic[type].Keys);
            for (int i = 0; i < mPropModelDic[type].Count ; i++)
            {
                 // By default GetComponentsInChildren skips inactive objects, so only colliders on
                 // the currently shown prop and its active children are switched.
                 BoxCollider[] colliders = mPropModelDic[type][listString[i]].gameObject.GetComponentsInChildren<BoxCollider>();
                for (int k = 0; k < colliders.Length; k++)
                {
                    colliders[k].enabled = hasEnable;
                }
            }
        }
    }
}

/*
 * Wraps one parsed JSON value by its runtime type. A Dictionary<string, object> goes to
 * dictionaryData, a List<object> to listData, and any other non-null value to strData as text;
 * null or empty text sets IsNull. Only one form is filled, and the indexer, Count, Keys, Contains
 * and hasKey work only on the dictionary form. ToString renders whichever form is filled.
 */
using System.Collections.Generic;

    /// <summary>
    /// 解析类型 用来处理Json解析
    /// 字典
    /// List
    /// </summary>
    public class MiniJsonData
    {
        /// <summary>
        /// 字典型数据
        /// </summary>
        public Dictionary<string, object> dictionaryData;

        /// <summary>
        /// List数据
        /// </summary>
        public List<object> listData;

        /// <summary>
        /// 字符串数据
        /// </summary>
        public string strData = string.Empty;

        /// <summary>
        /// 是否空数据
        /// </summary>
        public bool IsNull;

        public MiniJsonData(object jsondata)
        {
            //首先判断数据来源于字典
            if (jsondata is Dictionary<string, object>)
            {
                // The same dictionary reference is kept, so later changes to it show through this
                // wrapper; lists are kept the same way.
                dictionaryData = jsondata as Dictionary<string, object>;
            }//判断数据来源于列表
            else if (jsondata is List<object>)
            {
                listData = jsondata as List<object>;
            }//判断数据来源于其他
            else if (jsondata != null)
            {
                strData = jsondata.ToString();
                // Text that is empty counts as null, so IsNull covers both null and "" input.
                if (strData == string.Empty)
                    IsNull = true;
            }
            else
            {
                IsNull = true;
            }
        }

        /// <summary>
        /// 方括号索引返回值，这个是在字典的时候，根据字段返回对应的数据
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public object this[string key]
        {
            get
            {
                // Throws NullReferenceException on non-dictionary data and KeyNotFoundException on
                // a missing key; optional keys are checked with Contains first.
                return dictionaryData[key];
            }
        }

        //判断是否含有某个key
        public bool hasKey(string key)
        {
            // Gives the same result as Contains.
            if (dictionaryData == null)return false;
            return dictionaryData.ContainsKey(key);
        }

        /// <summary>
        /// 数量属性  获取数据的数量
        /// </summary>
        public int Count
        {
            get
            {
                if (dictionaryData != null)
                {
                    return dictionaryData.Count;
                }
                else
                {
                    // List and text data report 0, even for a non-empty list.
                    return 0;
                }
            }
        }

        /// <summary>
        /// key列表 字典的key集和
        /// </summary>
        public Dictionary<string, object>.KeyCollection Keys
        {
            get
            {
                if (dictionaryData != null)
                    return dictionaryData.Keys;
                else
                    return null;
            }
        }

        /// <summary>
        /// 是否含有某个字段的方法 
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool Contains(string key)
        {
            if (dictionaryData != null)
            {
                return dictionaryData.ContainsKey(key);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 是否是列表数据
        /// </summary>
        public bool IsArray
        {
            get
            {
                // An empty list is not an array here, so ToString then reaches the base fallback.
                if (listData != null && listData.Count > 0)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// 是否是字符串数据
        /// </summary>
        public bool IsString
        {
            get
            {
                return strData.Length > 0;
            }
        }

        /// <summary>
        /// 转换成字符串
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Text is checked first. IsNull is only set when strData stays empty, so the two never
            // both apply.
            if (IsString)
            {
                return strData;
            }
            else if (IsNull)
            {
                return "null";
            }
            else if (IsArray)
            {
                string res = string.Empty;
                foreach (object o in listData)
                {
                    // The first element opens the bracket in place of a comma: elements 1 and "a"
                    // render as "[1,a]".
                    if (res.Length > 0)
                        res += ",";
                    else
                        res += "[";
                    res += o.ToString();
                }
                res += "]";
                return res;
            }
            else if (dictionaryData != null)
            {
                string res = string.Empty;
                foreach (string key in dictionaryData.Keys)
                {
                    if (res.Length > 0)
                        res += ",";
                    // Pairs are joined by commas in the dictionary's enumeration order, with no
                    // braces: a=1 and b=2 give "a=1,b=2".
                    res += key + "=" + dictionaryData[key];
                }
                return res;
            }
            return base.ToString();
        }
    }

/*
 * Small input and display models: single key, key list, name, name list and id-with-status
 * requests, code and name display pairs, a generic value wrapper, and a marker attribute with no
 * members.
 */
using System;
using System.Collections.Generic;

namespace Galvivel.Windows.Models
{
    #region 数据访问参数模型

    /// <summary>标识视图模型类需要导航的页面名称</summary>
    public class NavigationPageAttribute : Attribute { }

    /// <summary>接收Key字符串类型参数模型</summary>
    public class DataKeyInput
    {
        /// <summary>Key编号</summary>
        public string id { get; set; }
    }

    /// <summary>接收Key字符串数组类型参数模型</summary>
    public class DataKeysInput
    {
        /// <summary>Key数组(某些条件下使用)</summary>
        public List<string> ids { get; set; }
    }

    /// <summary>接收名称类型参数模型</summary>
    public class DataNameInput
    {
        /// <summary>名称</summary>
        public string name { get; set; }
    }

    /// <summary>接收名称数组类型参数模型</summary>
    public class DataNamesInput
    {
        /// <summary>名称数组</summary>
        public List<string> names { get; set; }
    }

    /// <summary>接收数据状态类型参数模型</summary>
    public class DataStatusInput
    {
        /// <summary>Key编号</summary>
        public string id { get; set; }
        /// <summary>状态</summary>
        public int status { get; set; }
    }
    #endregion

    #region 数据展示参数模型

    /// <summary>键值/值字典界面展示模型</summary>
    public class DictionaryViewModel
    {
        /// <summary>
        /// Leaves code, name, remark and id all null.
        /// </summary>
        public DictionaryViewModel()
        {
        }

        /// <summary>
        /// Sets only code and name; remark and id stay null until assigned.
        /// </summary>
        public DictionaryViewModel(string code, string name)
        {
            this.code = code;
            this.name = name;
        }
        public string code { get; set; }
        public string name { get; set; }
        public string remark { get; set; }
        public string id { get; set; }
    }

    /// <summary>键值字典界面展示模型</summary>
    public class KeyValuePairViewModel
    {
        /// <summary>
        /// Same code and name pair as DictionaryViewModel, without remark or id and with no
        /// constructors beyond the default.
        /// </summary>
        public string code { get; set; }
        public string name { get; set; }
    }

    /// <summary>对象值界面展示模型</summary>
    /// <typeparam name="T">数据对象泛型类型</typeparam>
    public class ObjectValue<T>
    {
        /// <summary>
        /// Wraps a single value of any type; it holds default(T) until set.
        /// </summary>
        public T value { get; set; }
    }
    #endregion
}

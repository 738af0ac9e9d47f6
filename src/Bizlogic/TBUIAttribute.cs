/*
 * Tags a class with one or more codes for TBUIRegistry. IsOverride lets the class take a code that
 * another class already holds.
 */
using System;

namespace TorveRex.Bizlogic
{
    /// <summary>
    /// 模块/页面注册：code 为模块代码（M_NewFile…）或页面的 DisplayType；
    /// 标记为 true 的类替换同一代码上已注册的类（省份版本覆盖框架版本）。
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class TBUIAttribute : Attribute
    {
        public TBUIAttribute(string code, bool isOverride = false)
        {
            Code = code;
            IsOverride = isOverride;
        }

        public string Code { get; private set; }

        public bool IsOverride { get; private set; }
    }
}

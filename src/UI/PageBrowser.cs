/*
 * Lets callers treat a machine without a browser engine like a finished, empty page. PageBrowser
 * re-declares ReadyState and Document, and both check HasEngine on every read. Document wraps
 * either the loaded HtmlDocument or null in a PageDocument, and an empty PageDocument lists no
 * elements and runs no scripts.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;

namespace TorveRex.UI
{
    /// <summary>
    /// 显示 HTML 页面（投标函、投标一览表）的浏览控件。页面只在浏览器引擎加载完成后给出文档；
    /// 本机没有引擎（Mono 未装 Gecko）时不加载页面：ReadyState 即为 Complete，Document 是没有元素的空文档，
    /// 调用方走没有页面时的路径。
    /// </summary>
    public class PageBrowser : WebBrowser
    {
        /// <summary>
        /// Mono 的 WebBrowserBase 只在引擎加载成功时把 state 置为非 0；.NET 上总有 IE 引擎
        /// </summary>
        private bool HasEngine
        {
            get
            {
                // The private field is looked up by reflection on every read.
                FieldInfo state = typeof(WebBrowserBase).GetField("state", BindingFlags.NonPublic | BindingFlags.Instance);
                // An engine is assumed outside Mono or when the field is not found; only on Mono
                // with the field present does a zero state mean no engine.
                return Type.GetType("Mono.Runtime") == null || state == null || Convert.ToInt32(state.GetValue(this)) != 0;
            }
        }

        public new WebBrowserReadyState ReadyState
        {
            get { return HasEngine ? base.ReadyState : WebBrowserReadyState.Complete; }
        }

        public new PageDocument Document
        {
            // The document is given out only once loading reaches Complete; before that, or
            // without an engine, the wrapper holds null.
            get { return new PageDocument(HasEngine && base.ReadyState == WebBrowserReadyState.Complete ? base.Document : null); }
        }
    }

    /// <summary>
    /// 已加载的页面文档；没有页面时没有元素，脚本不执行
    /// </summary>
    public class PageDocument
    {
        private readonly HtmlDocument document;

        public PageDocument(HtmlDocument document)
        {
            this.document = document;
        }

        public IEnumerable All
        {
            get { return document == null ? (IEnumerable)new HtmlElement[0] : document.All; }
        }

        public object InvokeScript(string scriptName, params object[] args)
        {
            return document == null ? null : document.InvokeScript(scriptName, args);
        }

        /// <summary>
        /// A null page, or a page holding no document, converts to a null HtmlDocument.
        /// </summary>
        public static implicit operator HtmlDocument(PageDocument page)
        {
            return page == null ? null : page.document;
        }
    }
}

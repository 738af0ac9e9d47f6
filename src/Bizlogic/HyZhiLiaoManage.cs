using System;
using System.Windows.Forms;

namespace TorveRex.Bizlogic
{
    /// <summary>
    /// 会员库资料挑选：各资料代码的表格列与表名
    /// </summary>
    public class HyZhiLiaoManage
    {
        private TorveRex.Bizlogic.global.TBContext context;

        /// <summary>
        /// 未指定时使用当前上下文
        /// </summary>
        public TorveRex.Bizlogic.global.TBContext TBContext
        {
            get { return context ?? TorveRex.Bizlogic.global.TBContext.Current; }
            set { context = value; }
        }

        public virtual void InitGrid(string CLBM, out string TableName, DataGridView dgBasicInfo, out string Title, out string DetailTitle)
        {
            throw new NotImplementedException();
        }

        public virtual void InitGrid2(out string CLBM, string TableName, DataGridView dgBasicInfo, out string Title, out string DetailTitle)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 已挑选但其明细尚未提交到会员库的资料，没有时返回空串
        /// </summary>
        public string GetZhiliaoUpInfo(TorveRex.Bizlogic.global.TBContext TBContext, string CLBM, string where)
        {
            throw new NotImplementedException();
        }
    }
}

/*
 * Plain entity whose property names match the ProjectInfor table columns; CommonDataRow2.Init
 * fills it, matching names ignoring case.
 */
namespace TorveRex.Bizlogic.Entities
{
    /// <summary>
    /// 工程信息（ProjectInfor 表，ID=1 的一行）
    /// </summary>
    public class ProjectInfor
    {
        public int ID { get; set; }
        public string XiangMuMC { get; set; }
        public string GCBH { get; set; }
        public string GCMC { get; set; }
        public string JSDW { get; set; }
        public string ZBDL { get; set; }
        public string AreaName { get; set; }
        public string XMType { get; set; }
        public string BiaoDuanType { get; set; }
        public string UseZBTempCode { get; set; }
        public string UseZBTempName { get; set; }
        public string UseZBFileGuid { get; set; }
        /// <summary>
        /// Declared as int: a boolean column value arrives here as 1 or 0, because Init converts
        /// bools that way.
        /// </summary>
        public int IsZGYS { get; set; }
        public string DBVersion { get; set; }
        public string CreateDate { get; set; }
        public string CreateGuid { get; set; }
        public string DanWeType { get; set; }
        public string FetchHuiYuanInfoDate { get; set; }
    }
}

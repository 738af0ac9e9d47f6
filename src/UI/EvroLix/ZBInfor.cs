/*
 * Replaces the project info view's load step for areas DQWeiFang, DQTaiAn and DQTaiAnNew, and
 * defers to the base handler for every other area. For those three areas it builds a two-column
 * Name/Content table of six rows from the first ProjectInfor row and binds it to dgvList. The
 * labels of the number, name, agency and owner rows depend first on the current project's
 * UseZBTempCode and otherwise on the row's XMType, with IsZGYS refining type 4.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TorveRex.Bizlogic;
using TorveRex.Bizlogic.Common;
using TorveRex.UI;
using TorveRex.UI.WinLib;
using LorroLin.ViewZBFile;
using AlvorioWinLib.Common;

namespace TorveRex.UI.EvroLix
{
    public class ZBInfor : LorroLin.ViewZBFile.ZBInfor
    {
        public override void ZBInfor_Load(object sender, System.EventArgs e)
        {
            // Without a context the handler returns before touching the grid, leaving its contents
            // as they were.
            if (TBContext == null)
            {
                return;
            }
            if (TBContext.ProjectFileInfo.CurrentProject.AreaName != "DQWeiFang" 
                && TBContext.ProjectFileInfo.CurrentProject.AreaName != "DQTaiAn" 
                && TBContext.ProjectFileInfo.CurrentProject.AreaName != "DQTaiAnNew")
            {
                base.ZBInfor_Load(sender, e);
                return;
            }
            // With AutoGenerateColumns off, no columns are created from the table, so the table
            // shows only through grid columns already bound to Name and Content.
            dgvList.AutoGenerateColumns = false;
            dgvList.Rows.Clear();
            DataTable dt = new DataTable();
            dt.Columns.Add("Name");
            dt.Columns.Add("Content");
            // Only the first row of the result is read, and an empty ProjectInfor table makes the
            // first dvInfo[0] access throw.
            System.Data.DataView dvInfo = this.TBContext.ProjectFileInfo.ExecuteDataView("select * from ProjectInfor");
            DataRow row = dt.NewRow();
            string gcbhName = "";
            string gcmcName = "";
            string zbdlName = "";
            string jsdwName = "";
            // The template-code checks take priority over XMType; SLGCSJFB and SLGCJCFB get
            // identical labels, as do the pairs and triples grouped in one condition.
            if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "WFGCGZ")
            {
                gcbhName = "分包编号";
                gcmcName = "分包名称";
                jsdwName = "采购单位";
                zbdlName = "执行机构";
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "SLGCSJFB")
            {
                gcbhName = "标段编号";
                gcmcName = "标段名称";
                jsdwName = "招标人";
                zbdlName = "招标代理";
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "SLGCJCFB")
            {
                gcbhName = "标段编号";
                gcmcName = "标段名称";
                jsdwName = "招标人";
                zbdlName = "招标代理";
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "TAZC(HW)" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "TAZC(FW)")
            {
                gcbhName = "分包编号";
                gcmcName = "分包名称";
                jsdwName = "采购单位";
                zbdlName = "采购代理";
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "JZXTPYQD" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "GKZBYQD" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "CSYQD")
            {
                gcbhName = "分包编号";
                gcmcName = "分包名称";
                jsdwName = "采购人";
                zbdlName = "代理机构";
            }
            else
            {
                // XMType chooses the labels only when no template code matched, and any value
                // other than 1 to 4 falls to the default, which equals case 1. For example, XMType
                // "4" with IsZGYS 0 gives the 分包编号 set, and with IsZGYS 1 gives the 标段编号 set.
                switch (dvInfo[0]["XMType"].ToString())
                {
                    case "1":
                        gcbhName = "标段编号";
                        gcmcName = "标段名称";
                        jsdwName = "建设单位";
                        zbdlName = "招标代理";
                        break;
                    case "2":
                        gcbhName = "合同段";
                        gcmcName = "合同名称";
                        jsdwName = "招标人";
                        zbdlName = "招标代理";
                        break;
                    case "3":
                        gcbhName = "合同编号";
                        gcmcName = "合同名称";
                        jsdwName = "建设单位";
                        zbdlName = "招标代理";
                        break;
                    case "4":
                        if (this.TBContext.ProjectFileInfo.CurrentProject.IsZGYS != 1)
                        {
                            gcbhName = "分包编号";
                            gcmcName = "分包名称";
                            jsdwName = "采购单位";
                            zbdlName = "执行机构";
                        }
                        else
                        {
                            gcbhName = "标段编号";
                            gcmcName = "标段名称";
                            jsdwName = "建设单位";
                            zbdlName = "招标代理";
                        }
                        break;
                    default:
                        gcbhName = "标段编号";
                        gcmcName = "标段名称";
                        jsdwName = "建设单位";
                        zbdlName = "招标代理";
                        break;
                }
            }

            // Rows are added in a fixed order of number, name, agency, owner, template name and
            // template code, and only the first four labels vary.
            row[0] = gcbhName;
            row[1] = dvInfo[0]["GCBH"];
            dt.Rows.Add(row);
            row = dt.NewRow();
            row[0] = gcmcName;
            row[1] = dvInfo[0]["GCMC"];
            dt.Rows.Add(row);
            row = dt.NewRow();
            row[0] = zbdlName;
            row[1] = dvInfo[0]["ZBDL"];
            dt.Rows.Add(row);
            row = dt.NewRow();
            row[0] = jsdwName;
            row[1] = dvInfo[0]["JSDW"];
            dt.Rows.Add(row);
            row = dt.NewRow();
            row[0] = "范本名称";
            row[1] = dvInfo[0]["UseZBTempName"];
            dt.Rows.Add(row);
            row = dt.NewRow();
            row[0] = "范本编号";
            row[1] = dvInfo[0]["UseZBTempCode"];
            dt.Rows.Add(row);

            dgvList.DataSource = dt;
        }
    }
}

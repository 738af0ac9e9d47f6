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
            dgvList.AutoGenerateColumns = false;
            dgvList.Rows.Clear();
            DataTable dt = new DataTable();
            dt.Columns.Add("Name");
            dt.Columns.Add("Content");
            System.Data.DataView dvInfo = this.TBContext.ProjectFileInfo.ExecuteDataView("select * from ProjectInfor");
            DataRow row = dt.NewRow();
            string zbdy = "";
            string gcmc = "";
            string zbdl = "";
            string jsdw = "";
            if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "WFGCGZ")
            {
                zbdy = "分包编号";
                gcmc = "分包名称";
                jsdw = "采购单位";
                zbdl = "执行机构";
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "SLGCSJFB")
            {
                zbdy = "标段编号";
                gcmc = "标段名称";
                jsdw = "招标人";
                zbdl = "招标代理";
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "SLGCJCFB")
            {
                zbdy = "标段编号";
                gcmc = "标段名称";
                jsdw = "招标人";
                zbdl = "招标代理";
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "TAZC(HW)" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "TAZC(FW)")
            {
                zbdy = "分包编号";
                gcmc = "分包名称";
                jsdw = "采购单位";
                zbdl = "采购代理";
            }
            else if (TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "JZXTPYQD" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "GKZBYQD" || TBContext.ProjectFileInfo.CurrentProject.UseZBTempCode == "CSYQD")
            {
                zbdy = "分包编号";
                gcmc = "分包名称";
                jsdw = "采购人";
                zbdl = "代理机构";
            }
            else
            {
                switch (dvInfo[0]["XMType"].ToString())
                {
                    case "1":
                        zbdy = "标段编号";
                        gcmc = "标段名称";
                        jsdw = "建设单位";
                        zbdl = "招标代理";
                        break;
                    case "2":
                        zbdy = "合同段";
                        gcmc = "合同名称";
                        jsdw = "招标人";
                        zbdl = "招标代理";
                        break;
                    case "3":
                        zbdy = "合同编号";
                        gcmc = "合同名称";
                        jsdw = "建设单位";
                        zbdl = "招标代理";
                        break;
                    case "4":
                        if (this.TBContext.ProjectFileInfo.CurrentProject.IsZGYS != 1)
                        {
                            zbdy = "分包编号";
                            gcmc = "分包名称";
                            jsdw = "采购单位";
                            zbdl = "执行机构";
                        }
                        else
                        {
                            zbdy = "标段编号";
                            gcmc = "标段名称";
                            jsdw = "建设单位";
                            zbdl = "招标代理";
                        }
                        break;
                    default:
                        zbdy = "标段编号";
                        gcmc = "标段名称";
                        jsdw = "建设单位";
                        zbdl = "招标代理";
                        break;
                }
            }

            row[0] = zbdy;
            row[1] = dvInfo[0]["GCBH"];
            dt.Rows.Add(row);
            row = dt.NewRow();
            row[0] = gcmc;
            row[1] = dvInfo[0]["GCMC"];
            dt.Rows.Add(row);
            row = dt.NewRow();
            row[0] = zbdl;
            row[1] = dvInfo[0]["ZBDL"];
            dt.Rows.Add(row);
            row = dt.NewRow();
            row[0] = jsdw;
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

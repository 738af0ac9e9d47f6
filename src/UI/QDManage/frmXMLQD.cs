/*
 * Base page for the bid bill of quantities, with tabs to pick or delete the bill, view its cover
 * and general notes, and generate its PDF. Subclasses supply import, schema check, grid filling
 * and XML-to-PDF conversion. toolBtnSCQD_Click calls them in order (check, convert, save, show)
 * and reports progress through TBContext events, with the progress bar ended in a finally block.
 * filePath is the shared state: the Excel panel can set it, delete clears it, and generation reads
 * it. When AllowExcelQDImport is set, an Excel import panel is layered over the selection tab and
 * toggled against the grid.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using AlvorioWinLib.Common;
using TorveRex.Bizlogic;
using TorveRex.Bizlogic.Component;
using TorveRex.Bizlogic.Offer.QingDan;
using TorveRex.UI;
using TorveRex.UI.GenBiaoShu;

namespace TorveRex_UI.QDManage
{
    /// <summary>
    /// 投标清单上传页面：选择清单（导入、删除、单项工程列表）、清单封面、清单总说明、生成清单（PDF）
    /// </summary>
    public abstract class frmXMLQD : BaseForm
    {
        protected string filePath;
        protected DataTable dt;
        /// <summary>
        /// startPos and Percent place a converter's own 0-100 progress inside a slice of the
        /// overall bar; see QDConvertProcess.
        /// </summary>
        protected int startPos;
        protected int Percent;
        protected string SMPDFFile;
        protected string CoverPDFFile;
        /// <summary>
        /// When false, InitExcelQDPanel builds no panel, and the null checks on excelQDImportPanel
        /// elsewhere skip the Excel path.
        /// </summary>
        protected bool AllowExcelQDImport;
        protected ExcelQDImportPanel excelQDImportPanel;
        protected TabControl tabUploadQD;
        protected TabPage tabGenerateQD;
        protected TabPage tabPageCover;
        protected TabPage tabSelectQD;
        protected DataGridView dgvList;
        /// <summary>
        /// basePdf1 fills the general-notes tab, basePdf2 the generate tab, and basePdfCover the
        /// cover tab.
        /// </summary>
        protected FileShowCtl basePdf1;
        protected FileShowCtl basePdf2;
        protected FileShowCtl basePdfCover;

        public frmXMLQD()
        {
            // Columns are declared by hand and bound by DataPropertyName to XH, BH and Name, so a
            // source without those columns leaves the cells blank.
            dgvList = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AutoGenerateColumns = false, RowHeadersVisible = false };
            dgvList.Columns.Add(new DataGridViewTextBoxColumn { Name = "Column2", HeaderText = "序号", DataPropertyName = "XH" });
            dgvList.Columns.Add(new DataGridViewTextBoxColumn { Name = "Column3", HeaderText = "项目编号", DataPropertyName = "BH" });
            dgvList.Columns.Add(new DataGridViewTextBoxColumn { Name = "Column4", HeaderText = "项目名称", DataPropertyName = "Name", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            tabSelectQD = Page("选择清单", dgvList, Bar("导入清单", (s, e) => toolAdd_Click(s, e), "删除清单", (s, e) => toolBtnDelQD_Click(s, e)));
            basePdfCover = new FileShowCtl { Dock = DockStyle.Fill };
            tabPageCover = Page("清单封面", basePdfCover, null);
            basePdf1 = new FileShowCtl { Dock = DockStyle.Fill };
            basePdf2 = new FileShowCtl { Dock = DockStyle.Fill };
            tabGenerateQD = Page("生成清单", basePdf2, Bar("生成清单", (s, e) => toolBtnSCQD_Click(s, e), null, null));
            tabUploadQD = new TabControl { Dock = DockStyle.Fill };
            // Tab order is selection, cover, general notes, then generate.
            tabUploadQD.TabPages.AddRange(new TabPage[] { tabSelectQD, tabPageCover, Page("清单总说明", basePdf1, null), tabGenerateQD });
            mainPanel.Controls.Add(tabUploadQD);
        }

        private static TabPage Page(string text, Control content, ToolStrip bar)
        {
            TabPage page = new TabPage(text);
            // Content is added before the bar, and WinForms docks later-added controls first. The
            // toolbar therefore takes the top edge and the Fill content takes the rest.
            page.Controls.Add(content);
            if (bar != null)
            {
                page.Controls.Add(bar);
            }
            return page;
        }

        private static ToolStrip Bar(string text1, EventHandler click1, string text2, EventHandler click2)
        {
            ToolStrip bar = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
            bar.Items.Add(text1, null, click1);
            // A null second caption gives a one-button bar, as the generate tab uses.
            if (text2 != null)
            {
                bar.Items.Add(text2, null, click2);
            }
            return bar;
        }

        /// <summary>
        /// 转换本页 PDF（生成投标文件时）
        /// </summary>
        public virtual void ConvertToPDF()
        {
            // Runs the same path as the generate button, including its message boxes.
            toolBtnSCQD_Click(this, EventArgs.Empty);
        }

        /// <summary>
        /// 导入清单
        /// </summary>
        protected abstract void toolAdd_Click(object sender, EventArgs e);

        /// <summary>
        /// 清单 XSD 校验，不通过时已提示
        /// </summary>
        protected abstract bool XSDCheckQD(string XMLPath);

        /// <summary>
        /// 由清单文件填充单项工程列表，文件不存在时清空
        /// </summary>
        protected abstract void InitDataGrid(String filePath);

        /// <summary>
        /// 清单 XML 转为 PDF
        /// </summary>
        protected abstract void ConvertXML2PDF(String XMLPath, String OutPDF);

        /// <summary>
        /// 生成清单：校验、转 PDF、保存并显示
        /// </summary>
        protected virtual void toolBtnSCQD_Click(object sender, EventArgs e)
        {
            // An Excel panel in use takes precedence: its content is converted to XML, stored as
            // the type 0 file, and becomes filePath before the existence check.
            if (excelQDImportPanel != null && excelQDImportPanel.IsUsed)
            {
                filePath = excelQDImportPanel.ConvertToXML();
                TBContext.ProjectFileInfo.SaveFile(OpenNodeName, FileCatalog, filePath, "0", "");
                excelQDImportPanel.SaveProjectPath();
            }
            // File.Exists is false for an empty or null path, so a cleared filePath warns and
            // stops here, before the progress bar starts.
            if (!File.Exists(filePath))
            {
                MsgBox.ShowWarning("未传入清单文件，无法生成!");
                return;
            }
            TBContext.FireInitProcessBar("转换工程量清单", 0, 100, ProcessEventArgs.SowType.Thread, false);
            try
            {
                // For example, an open node named X writes X.pdf under the tmp folder of the
                // template path.
                string OutPDF = TBContext.GetTemplatePath() + "\\tmp\\" + OpenNodeName + ".pdf";
                string timeLog = "";
                long tick = ComFunction.GetStartTick();
                TBContext.FireDoProcess("清单校验", 20);
                // Returning inside try still runs finally, so the bar is ended; XSDCheckQD has
                // already told the user why.
                if (!XSDCheckQD(filePath))
                {
                    return;
                }
                TBContext.FireDoProcess("开始转PDF", 30);
                ConvertXML2PDF(filePath, OutPDF);
                // The tick taken before the check lets SaveXMLPDFFile record check plus conversion
                // time as the first timeLog entry.
                SaveXMLPDFFile(filePath, OutPDF, ref timeLog, ref tick);
                basePdf2.OpenFile(OutPDF, true);
                MsgBox.ShowInformation("转换成功!");
                Golobal.Log.Debug("转换清单完成，用时情况如下：" + timeLog);
            }
            catch (Exception ex)
            {
                // On failure the bar is pushed to 100 before the error box, and finally then hides
                // it.
                TBContext.FireDoProcess("", 100);
                Golobal.Log.Error("工程量清单转换失败:", ex);
                MsgBox.ShowError("转换失败:" + ex.Message);
            }
            finally
            {
                TBContext.FireProcessEnd();
            }
        }

        /// <summary>
        /// Excel 清单面板（允许 Excel 制作清单时）：有 Excel 清单工程时显示并重新载入，否则本页还没有清单文件时显示
        /// </summary>
        protected virtual void InitExcelQDPanel()
        {
            if (!AllowExcelQDImport)
            {
                return;
            }
            excelQDImportPanel = new ExcelQDImportPanel(TBContext.Area);
            excelQDImportPanel.Dock = DockStyle.Fill;
            excelQDImportPanel.DQInfo = TBContext.BasicDB.XSDCheckArea;
            excelQDImportPanel.TBContext = TBContext;
            excelQDImportPanel.FileCatalog = FileCatalog;
            excelQDImportPanel.OpenNodeName = OpenNodeName;
            // Choosing a ready bill file runs the normal import, and the panel hides only if a
            // type 0 bill was actually recorded afterwards.
            excelQDImportPanel.useQDFileclick += delegate (object sender, EventArgs e)
            {
                toolAdd_Click(sender, e);
                if (TBContext.ProjectFileInfo.ContainsFile(OpenNodeName, FileCatalog, "0"))
                {
                    ShowExcelQDPanel(false);
                }
            };
            // Removing every Excel bill empties the grid and drops the generated PDF.
            excelQDImportPanel.RemoveAllQD += delegate
            {
                InitDataGrid("");
                ClearGenPDF();
            };
            // The panel sits in the selection tab next to the grid and toolbar; ShowExcelQDPanel
            // decides which of them is visible.
            tabSelectQD.Controls.Add(excelQDImportPanel);
            if (TBContext.ProjectFileInfo.ContainsFile("Excel清单工程", FileCatalog, "108"))
            {
                ShowExcelQDPanel(true);
                excelQDImportPanel.Init();
            }
            else
            {
                // File.Exists also fails for a recorded path whose file is gone, so that case
                // shows the panel too.
                ShowExcelQDPanel(!File.Exists(TBContext.ProjectFileInfo.GetFile(OpenNodeName, FileCatalog, "0")));
            }
        }

        private void ShowExcelQDPanel(bool show)
        {
            // Every control on the tab, the panel included, is first set opposite to show, and
            // then the panel alone is set to show, leaving either the panel or the grid view
            // visible.
            foreach (Control c in tabSelectQD.Controls)
            {
                c.Visible = !show;
            }
            excelQDImportPanel.Visible = show;
            if (!show)
            {
                // Clearing IsUsed makes generation fall back to filePath instead of converting the
                // Excel content.
                excelQDImportPanel.IsUsed = false;
            }
        }

        /// <summary>
        /// 删除清单：清单（0）、投标原始清单（330）、投标原始加密清单（990）与生成的 PDF
        /// </summary>
        public virtual void toolBtnDelQD_Click(object sender, EventArgs e)
        {
            // Only the type 0 bill decides whether there is anything to delete.
            if (!TBContext.ProjectFileInfo.ContainsFile(OpenNodeName, FileCatalog, "0"))
            {
                MsgBox.ShowInformation("清单文件不存在,请先导入！");
                return;
            }
            if (!MsgBox.ShowQuestionYesNo("确认要删除清单文件吗？"))
            {
                return;
            }
            TBContext.ProjectFileInfo.DeleteFiles(OpenNodeName, FileCatalog, "");
            TBContext.ProjectFileInfo.DeleteFiles("投标原始清单", FileCatalog, "330");
            TBContext.ProjectFileInfo.DeleteFiles("投标原始加密清单", FileCatalog, "990");
            ClearGenPDF();
            // Clearing filePath makes a later generate warn instead of converting a deleted file.
            filePath = "";
            InitDataGrid("");
            if (excelQDImportPanel != null)
            {
                // With Excel import enabled, the panel comes back as the way to make a new bill.
                ShowExcelQDPanel(true);
            }
        }

        /// <summary>
        /// 清标：检查窗体导入招标清单 zbFile 与投标清单 tbFile 并检查（b1 为 false 时用上次检查的结果）；有错误时返回 false
        /// </summary>
        protected bool CheckBS(string tbFile, bool b1, bool isCheck, string zbFile)
        {
            // The form registered under -101 is created and disposed by using, and it must derive
            // from CheckBSForm or the cast throws.
            using (CheckBSForm check = (CheckBSForm)Activator.CreateInstance(TBContext.FormTypelst["-101"]))
            {
                check.TBContext = TBContext;
                if (b1)
                {
                    check.CallQDCheck(zbFile, tbFile, "", TBContext.DQInfo);
                }
                check.ShowLoad();
                return !check.HasError();
            }
        }

        /// <summary>
        /// 保存清单（类型 0）；PDF 已在本页 PDF 的位置（GetPDFFile）
        /// </summary>
        protected void SaveXMLPDFFile(string xmlPath, string pdfPath, ref string timeLog, ref long tick)
        {
            // Each step appends its elapsed seconds and restarts tick, so the first entry times
            // everything since the caller last took tick.
            timeLog += "转PDF用时:" + ComFunction.GetSpanSecond(tick) + "\r\n";
            tick = ComFunction.GetStartTick();
            TBContext.FireDoProcess("保存清单", 90);
            string stored = TBContext.ProjectFileInfo.GetFile(OpenNodeName, FileCatalog, "0");
            // The XML is stored only when no type 0 file is recorded or it lies at a different
            // full path, so regenerating from the stored copy does not save it over itself.
            if (stored == "" || Path.GetFullPath(xmlPath) != Path.GetFullPath(stored))
            {
                TBContext.ProjectFileInfo.SaveFile(OpenNodeName, FileCatalog, xmlPath, "0", "");
            }
            timeLog += "保存用时:" + ComFunction.GetSpanSecond(tick) + "\r\n";
            tick = ComFunction.GetStartTick();
        }

        /// <summary>
        /// 清单改变后删除生成的 PDF
        /// </summary>
        protected void ClearGenPDF()
        {
            // The viewer is closed first, so it no longer shows the PDF that DeletePDF removes.
            basePdf2.CloseFile();
            TBContext.ProjectFileInfo.DeletePDF(OpenNodeName, FileCatalog);
        }

        public void QDConvertProcess(string text, int percent)
        {
            // For example, startPos 30, Percent 60 and percent 50 give 30 + 50 * 60 / 100 = 60.
            // Multiplying before the integer division keeps the fraction from truncating to zero.
            TBContext.FireDoProcess(text, startPos + percent * Percent / 100);
        }
    }
}

using System;
using System.Collections;
using System.Data;
using System.Xml;

namespace TorveRex.Bizlogic.@global
{
    /// <summary>
    /// 生成投标文件
    /// </summary>
    public class BiaoShuManage
    {
        public enum GenType
        {
            正常生成,
            其他样式,
            全部生成
        }

        public GenType genType = GenType.正常生成;

        /// <summary>
        /// 生成用的临时目录
        /// </summary>
        protected string TempPath;

        public BiaoShuManage(TBContext TBContext)
        {
            this.TBContext = TBContext;
        }

        protected TBContext TBContext { get; private set; }

        public virtual string CreatXMLFilesV30(string xmlPath, DataTable KBYLB)
        {
            throw new NotImplementedException();
        }

        protected virtual string ComBineJingJiBiao30(XmlDocument MainXML, XmlNode rootXML, byte[] bts, DataTable KBYLB)
        {
            throw new NotImplementedException();
        }

        public virtual string GetTBZJ(string strFilePath)
        {
            throw new NotImplementedException();
        }

        protected virtual XmlElement CreatXMLNetFileInfo(XmlDocument MainXML)
        {
            throw new NotImplementedException();
        }

        protected XmlAttribute CreateAttrib(XmlDocument doc, string name, object value)
        {
            throw new NotImplementedException();
        }

        protected string GetExtValue(DataTable KBYLB, string key)
        {
            throw new NotImplementedException();
        }

        protected XmlNode CreatXMLElt(XmlDocument MainXML, string FileName, string FileLX, string DisplayType, string FileCatalog, string BiaoShuPath)
        {
            throw new NotImplementedException();
        }

        protected virtual XmlElement CreatTechOtherXMLElt(XmlDocument MainXML, string NodeName, string FileName, string nFileCatalog, string TBFileLx, string BiaoShuPath = "")
        {
            throw new NotImplementedException();
        }

        protected void CreatExternXMLElt(XmlDocument MainXML, XmlNode parent, string FileName, string FileLX, string DisplayType, string FileCatalog, string extra)
        {
            throw new NotImplementedException();
        }

        protected void GenExternFile(string tempPath, ArrayList listFile)
        {
            throw new NotImplementedException();
        }

        protected void GenNetFileInfo(XmlDocument MainXML, XmlElement parent, string dwGuid, string tableName, string nameColumn, string flag = "")
        {
            throw new NotImplementedException();
        }

        protected void GenNetFileInfo7(XmlDocument MainXML, XmlElement parent, string dwGuid, string tableName, string nameColumn)
        {
            throw new NotImplementedException();
        }
    }
}

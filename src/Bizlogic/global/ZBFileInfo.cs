using System;
using System.Data;
using System.Xml;

namespace TorveRex.Bizlogic.@global
{
    /// <summary>
    /// 招标文件/答疑文件读取
    /// </summary>
    public class ZBFileInfo
    {
        public static ZBFileInfo CreateInstance(string area, string tempPath)
        {
            throw new NotImplementedException();
        }

        public void InitFormFile(string filePath)
        {
            throw new NotImplementedException();
        }

        public void SeparateZBFile()
        {
            throw new NotImplementedException();
        }

        public void Close()
        {
            throw new NotImplementedException();
        }

        public string TmpPath { get; protected set; }
        public string ZBFilePath { get; protected set; }
        public string PBZBPath { get; protected set; }
        public string BiaoDuanBM { get; protected set; }
        public string[] MultBiaoDuanNo { get; protected set; }
        public string BiaoDuanMC { get; protected set; }
        public string XiangMuMC { get; protected set; }
        public string JianSheDW { get; protected set; }
        public string ZhaoBiaoDL { get; protected set; }
        public string AreaName { get; protected set; }
        public string ProjectType { get; protected set; }
        public string BiaoDuanType { get; protected set; }
        public string UseZBTempCode { get; protected set; }
        public string UseZBTempName { get; protected set; }
        public string Version { get; protected set; }
        public string ZBGuid { get; protected set; }
        public string TechAB { get; protected set; }
        public string IsAllowZGYS { get; protected set; }
        public string TechPFLX { get; protected set; }
        public string ZBMoBanFileName { get; protected set; }
        public string ZBQDFileName { get; protected set; }
        public string ZBQDPDFFileName { get; protected set; }
        public string ZBDYFileName { get; protected set; }
        public string ZBREncryptPublicKey { get; protected set; }
        public string ZBRPublicKey { get; protected set; }
        public string ZBRQianMingBase64 { get; protected set; }

        public DataView GetZBFileTender() { throw new NotImplementedException(); }
        public DataView GetTBFileTender() { throw new NotImplementedException(); }
        public DataView GetTBFileTenderOther() { throw new NotImplementedException(); }
        public XmlNode GetZBFileCAD() { throw new NotImplementedException(); }
        public XmlNode GetNetFile() { throw new NotImplementedException(); }
        public DataView GetTechPS() { throw new NotImplementedException(); }
        public XmlNode GetKBInfo() { throw new NotImplementedException(); }
        public DataView GetZBExInfo() { throw new NotImplementedException(); }
    }
}

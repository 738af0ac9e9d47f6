/*
 * Wraps certificate calls. Only the GetCertUnitName function is handled, and the unit name stays
 * empty unless AlvoRioCA.CAInit returns 1 and EpCertInit then returns non-zero.
 */
using System.Collections.Generic;

namespace TorveRex.Bizlogic.Common
{
    /// <summary>
    /// CA 功能代理：按 CA 类型和锁类型调用证书功能
    /// </summary>
    public class ZtbCaExternalProxy
    {
        public class CertInfo
        {
            public string CertUnitName { get; set; }
        }

        public CertInfo GetCertInfo(string caType, string keyType, string function, Dictionary<string, string> args)
        {
            CertInfo info = new CertInfo { CertUnitName = "" };
            if (function == "GetCertUnitName" && AlvoRioCA.CAInit(caType) == 1 && AlvoRioCA.EpCertInit(0, "", "") != 0)
            {
                info.CertUnitName = AlvoRioCA.GetCertUnitName();
            }
            return info;
        }
    }
}

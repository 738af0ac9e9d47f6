using System;
using System.Web.Services.Protocols;
using TorveRex.Bizlogic;
using Xunit;

namespace TorveRex.Tests
{
    public class WebServiceTests
    {
        /// <summary>
        /// The member-library calls as GetHuiYuanInfo makes them: the overloads with 6 and 7
        /// arguments reach different service methods, and each answers a bad login the way the
        /// caller expects it.
        /// </summary>
        [Fact]
        public void MemberServiceAnswersEachArgumentOrder()
        {
            using (new WebServices())
            {
                string url = BasicDB.Instance.WebServiceIP;
                string md5 = ComFunction.GetMD5("**ALVORIO" + "" + "hengda" + "hd@2024" + "" + "##");
                Assert.Equal("13;14", ComFunction.InvokeWebService(url, "WebService", "GetUserTypeList", md5, "ALVORIO", "", "", "hengda", ""));
                // DQLinYi: password apart, left out of the check string; a wrong one gets the refusal text.
                string md5NoPassWord = ComFunction.GetMD5("**ALVORIO" + "" + "hengda" + "" + "##");
                Assert.Equal("13;14", ComFunction.InvokeWebService(url, "WebService", "GetUserTypeList", md5NoPassWord, "ALVORIO", "", "", "hengda", "hd@2024", ""));
                Assert.Equal("账号或密码不正确！", ComFunction.InvokeWebService(url, "WebService", "GetUserTypeList", md5NoPassWord, "ALVORIO", "", "", "hengda", "hd2024", ""));
                string wrong = ComFunction.GetMD5("**ALVORIO" + "" + "hengda" + "hd2024" + "" + "##");
                Assert.Equal("账号或密码不正确！", Assert.Throws<SoapException>(() => ComFunction.InvokeWebService(url, "WebService", "GetAllQyInfo", wrong, "ALVORIO", "", "", "hengda", "13")).Message);
                Assert.StartsWith("<ZhengType><Main Type=\"A0\"", (string)ComFunction.InvokeWebService(url, "WebService", "GetAllQyInfo", md5, "ALVORIO", "", "", "hengda", "hd@2024", "14"));
            }
        }
    }
}

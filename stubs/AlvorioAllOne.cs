// Stand-in for the all-in-one bidding client that the program talks to: the client is not
// installed on this machine.
namespace Alvorio.AllOne
{
    public class AlvorioAllOneContext
    {
        public bool IsInstallAlvorioAllOne()
        {
            return false;
        }

        public string GetCompanyName()
        {
            return "";
        }

        public void PushTBPrjPath(object project)
        {
        }

        public void PushDYFilePath(string projectCreateGuid, string dyFilePath)
        {
        }
    }
}

/*
 * Check that the UI registry, built from the assembly that declares TBUIAttribute, maps module
 * codes and display type strings to the province classes, and that the base ProjectFileInfo
 * resolves to the province class.
 */
using System;
using TorveRex.Bizlogic;
using Xunit;

namespace TorveRex.Tests
{
    public class RegistryTests
    {
        [Fact]
        public void EachCodeOfTheProvinceClassesMapsToThem()
        {
            // Keys are either module codes such as M_OpenFile or display types as strings;
            // negative types are the fixed pages.
            var registry = TBUIRegistry.Build(typeof(TBUIAttribute).Assembly);
            Assert.Equal(typeof(TorveRex.UI.EvroLix.frmNew), registry["M_NewFile"]);
            Assert.Equal(typeof(TorveRex.UI.EvroLix.VelraLin.MainForm), registry["M_OpenFile"]);
            Assert.Equal(typeof(TorveRex.UI.EvroLix.GetHuiYuanInfo), registry["M_GetHYInfo"]);
            Assert.Equal(typeof(TorveRex.UI.EvroLix.ZBQDExp), registry["M_ExpQD"]);
            Assert.Equal(typeof(LorroLin.ExpFile.山东省.ZBFileExp), registry["M_ExpZBFile"]);
            Assert.Equal(typeof(TorveRex.UI.EvroLix.frmXMLQD), registry["3"]);
            Assert.Equal(typeof(TorveRex.UI.ZennoRio.frmHWQD), registry["4"]);
            // Display types 9 and 19 are served by the same page class.
            Assert.Equal(typeof(TorveRex.UI.EvroLix.TBYLBFrm), registry["9"]);
            Assert.Equal(typeof(TorveRex.UI.EvroLix.TBYLBFrm), registry["19"]);
            Assert.Equal(typeof(TorveRex.UI.EvroLix.CheckBSForm), registry["-101"]);
            Assert.Equal(typeof(TorveRex.UI.EvroLix.frmViewZBFile), registry["-104"]);
            Assert.Equal(typeof(TorveRex.UI.EvroLix.VelraLin.frmViewRelatePFD), registry["-105"]);
        }

        [Fact]
        public void TheContextCreatesTheProvinceProjectFile()
        {
            // Resolve gives the type actually created for the requested base type.
            Assert.Equal(typeof(TorveRex.Bizlogic.山东省.ProjectFileInfo), ProvinceTypes.Resolve(typeof(TorveRex.Bizlogic.@global.ProjectFileInfo)));
        }
    }
}

/*
 * Exercises the framework's business objects and helpers directly, without starting the program:
 * each test builds its own small input, calls into the framework and checks the state that
 * results. Several tests go through process-wide singletons, so those that change one restore its
 * values and handlers in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using Midavik.Framework.BusinessObjects.Access;
using Midavik.Framework.BusinessObjects.Geo;
using Midavik.Framework.BusinessObjects.Helpers;
using Midavik.Framework.BusinessObjects.Interfaces;
using Midavik.Framework.LangTransRes;
using Midavik.Framework.LicenseLib;
using Midavik.Plugins.CommonControls;
using Xunit;

namespace Tm.Tests
{
    public class FrameworkTests
    {
        private class Unit : GeoUnit
        {
            /// <summary>
            /// GeoUnitByCode looks up the code set here; the id passes to the base, and
            /// GeoUnitByUniqueId finds it again.
            /// </summary>
            public Unit(int id, string code) : base(id) { Code = code; }
        }

        private class UnitGroup : GeoUnitGroup
        {
        }

        [Fact]
        public void LangTransManagerGivesTheResourceTextOfAnIdAndEmptyForAnIdWithout()
        {
            Assert.Equal("OK", LangTransManager.GetLangTrans(LangTransIds.ButtonOK));
            Assert.Equal("Unassigned", LangTransManager.GetLangTrans(LangTransIds.Hierarchy_Unassigned));
            // The id past the last one has no resource text, and the lookup is expected to give an
            // empty string rather than throw.
            Assert.Equal("", LangTransManager.GetLangTrans(LangTransIds.LastValueForLangTransId));
        }

        [Fact]
        public void LicenseManRefusesEveryLicenceAndLeavesMapBuffersAsTheyAre()
        {
            // Two lines are fed in as a licence file, and the test expects none of them to
            // register the copy.
            var file = new MemoryStream(Encoding.ASCII.GetBytes("AAAA-BBBB-CCCC-DDDD\r\n7F12E304\r\n"));
            LicenseMan.Instance.LoadLicences(file);
            Assert.False(LicenseMan.Instance.IsRegistered());

            byte[] buf = { 1, 2, 3, 4, 5 };
            // Offset 1 and count 3 point inside the buffer, yet every byte, in that range or not,
            // is expected to stay as it was.
            LicenseMan.Instance.DecodeBuf(buf, 1, 3, 77);
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, buf);
        }

        [Fact]
        public void NewProjectTreeSpreadsTheLevelsUnderAnUnassignedNodeHoldingEveryUnitGroup()
        {
            var manager = new BoDataSetManager();
            var groups = new List<GeoUnitGroup>();
            // Builds three groups of one unit each: unit i has id i and code "U" + i, which the
            // lookups at the end rely on.
            for (int i = 0; i < 3; i++)
            {
                var group = new UnitGroup();
                group.Add(new Unit(i, "U" + i));
                groups.Add(group);
            }
            manager.InitializeGeoUnitGroup(groups);
            int initialized = 0;
            // The handler is subscribed only after the groups are initialized, so the expected
            // count of 1 comes from the explicit notification below.
            manager.GeoTreeInitialized += (s, e) => initialized++;

            // Level 0 asks for two regions and level 1 for five territories; the unit groups go
            // into neither and sit under the unassigned node.
            manager.BoData.CreateNewProjectTree(new List<KeyValuePair<string, int>>
            {
                new KeyValuePair<string, int>("Region", 2),
                new KeyValuePair<string, int>("Territory", 5)
            });
            manager.NotifyGeoTreeInitialized();

            BoDataSet data = manager.BoData;
            Assert.Equal(1, initialized);
            Assert.Equal(TreeNodeType.UNASSIGNED, data.UnassignedTreeNode.Value.NodeType);
            Assert.Empty(data.UnassignedTreeNode.Value.AssignedGeoUnitGroups().Except(groups));
            Assert.Equal(3, data.UnassignedTreeNode.Value.AssignedGeoUnitGroups().Count());
            List<GeoTreeNode> regions = data.NodesForLevel(0);
            Assert.Equal(new[] { "Region 001", "Region 002" }, regions.Select(n => n.Value.NodeName));
            // Five territories over two regions come out as 3 and 2, with the first region taking
            // the remainder.
            Assert.Equal(new[] { 3, 2 }, regions.Select(n => n.ChildNodes.Count));
            Assert.All(data.NodesForLevel(1), n => Assert.Equal(TreeNodeType.LEAF, n.Value.NodeType));
            Assert.All(regions, n => Assert.Equal(TreeNodeType.NOLEAF, n.Value.NodeType));
            // The lookup is given the name in lower case and still finds the node, so the match
            // ignores case.
            Assert.Equal("Territory 003", data.GetLevelGeoTreeNode(1, "territory 003").Value.NodeName);
            // Regions 001 and 002 already exist, so the next free name is 003.
            Assert.Equal("Region 003", data.GenerateUniqueNameForGeoTreeNode(0));
            Assert.Same(groups[1][0], data.GeoUnitByCode("U1"));
            // Unit ids equal the loop index, so id 2 is the unit of groups[2].
            Assert.Same(groups[2][0], data.GeoUnitByUniqueId(2));
            Assert.Null(data.GeoUnitByCode("nope"));
        }

        [Fact]
        public void MovingUnitGroupsLeavesEachGroupWithOneOwner()
        {
            var from = new GeoTreeNode(TreeNodeType.LEAF, "A");
            var child = new GeoTreeNode(TreeNodeType.LEAF, "A1");
            from.AppendChild(child);
            var to = new GeoTreeNode(TreeNodeType.LEAF, "B");
            var g1 = new UnitGroup();
            var g2 = new UnitGroup();
            from.Value.AssignGeoUnitGroup(g1);
            child.Value.AssignGeoUnitGroup(g2);
            // Assigning g1 to a second node takes it off the first, because a group has one parent
            // node at a time.
            to.Value.AssignGeoUnitGroup(g1);
            Assert.Empty(from.Value.AssignedGeoUnitGroups());
            Assert.Same(to.Value, g1.Parent);

            // Gathers the groups of from and of its child: g1, already on to, stays first and g2
            // joins after it, while the child is left empty.
            to.Value.MoveGeoUnitGroups(from);
            Assert.Equal(new GeoUnitGroup[] { g1, g2 }, to.Value.AssignedGeoUnitGroups());
            Assert.Empty(child.Value.AssignedGeoUnitGroups());
        }

        /// <summary>
        /// A GUI control stub that only counts Lock and Unlock calls; every other member does
        /// nothing.
        /// </summary>
        private class MapLocker : IMapAnalystGuiControl
        {
            public int Locks, Unlocks;
            public void Lock() { Locks++; }
            public void Unlock() { Unlocks++; }
            public void CreateMap(Midavik.Framework.Common.Interfaces.IMidavikTemplateInfo info, string path, List<KeyValuePair<string, int>> levels) { }
            public void LoadMap(string path) { }
            public void SaveProject(string path) { }
            public void RemoveThematicMapByName(string name) { }
            public void LoadGeocodingLayers(string folder) { }
            public void SaveGeocodingLayers(string folder) { }
            public int? GetUnitIdByPosition(double x, double y) { return null; }
            public void RemoveTreeNode(GeoTreeNode node) { }
            public ShapeSelectionModeEnum ShapeSelectionMode { get { return ShapeSelectionModeEnum.DRAG; } }
            public void CreateNewNodeTree(List<GeoTreeNode> nodes) { }
        }

        [Fact]
        public void AutoLocksHoldUntilTheOutermostIsDisposed()
        {
            var map = new MapLocker();
            ApplicationState.Instance.MapAnalystGuiControl = map;
            try
            {
                // Two nested locks lock the map once and unlock it once, when the outer lock is
                // disposed.
                using (new MapGuiAutoLock())
                using (new MapGuiAutoLock())
                {
                    Assert.Equal(1, map.Locks);
                }
                Assert.Equal(1, map.Unlocks);
            }
            finally
            {
                // The singleton keeps its control across tests, so the control is cleared even
                // when an assert fails.
                ApplicationState.Instance.MapAnalystGuiControl = null;
            }

            using (new ChangeZoomAutoLock())
            {
                // The flag stays set after the inner lock is disposed and clears only with the
                // outer one.
                using (new ChangeZoomAutoLock())
                    Assert.True(ApplicationState.Instance.ChangeZoomLock);
                Assert.True(ApplicationState.Instance.ChangeZoomLock);
            }
            Assert.False(ApplicationState.Instance.ChangeZoomLock);

            using (new LayerPropertyChangedAutoLock())
                Assert.True(ApplicationState.Instance.LayerPropertyChangedLock);
            Assert.False(ApplicationState.Instance.LayerPropertyChangedLock);
        }

        [Fact]
        public void ApplicationStateRaisesItsEventsAndKeepsTheRasterProviderInItsFile()
        {
            // The shared instance outlives the test, so the handlers and the map flag are undone
            // in the finally block.
            var state = ApplicationState.Instance;
            int stateChanged = 0, providerChanged = 0;
            EventHandler onState = (s, e) => stateChanged++;
            EventHandler onProvider = (s, e) => providerChanged++;
            state.ApplicationStateChanged += onState;
            state.RasterMapProviderChanged += onProvider;
            string file = Path.GetTempFileName();
            try
            {
                state.MapEditionMode = MapEditionMode.DesignMode;
                state.LeftActiveTabMode = LeftActiveTabMode.Hierarchy;
                Assert.Equal(2, stateChanged);

                state.UseGoogleMap = true;
                state.MapGoogleKey = "key-123";
                state.SaveGoogleKey(file);
                state.UseGoogleMap = false;
                state.MapGoogleKey = "";
                state.LoadGoogleKey(file);
                Assert.True(state.UseGoogleMap);
                Assert.Equal("key-123", state.MapGoogleKey);
                // Three provider-changed raises are expected across the four sets and the load
                // above.
                Assert.Equal(3, providerChanged);

                // A missing file leaves the values that were loaded in place.
                state.LoadGoogleKey(file + ".missing");
                Assert.True(state.UseGoogleMap);
            }
            finally
            {
                state.ApplicationStateChanged -= onState;
                state.RasterMapProviderChanged -= onProvider;
                state.UseGoogleMap = false;
                File.Delete(file);
            }
        }
    
        [Fact]
        public void OperationInProgressRunsItsWorkOnceAndClosesWithOk()
        {
            int runs = 0;
            using (var dialog = new OperationInProgress())
            {
                // Adds each step value the work is given; the test expects ShowDialog to return OK
                // and the steps to total 1.
                dialog.WorkToDo = step => runs += step;
                Assert.Equal(System.Windows.Forms.DialogResult.OK, dialog.ShowDialog());
            }
            Assert.Equal(1, runs);
        }
    }
}

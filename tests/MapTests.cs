/*
 * Tests the world map: area names, flights with the aircraft item, the paid quick entry, and the
 * area plate shown on arrival. Each test starts from OpenMap, then asserts on dialogs, on the
 * player's tile and facing in Show, and on TransferManager's current area.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    // Issue 6, job 6: the world map (names, flying with the aircraft, quick entry); job 7: the area name plate.
    public class MapTests : GameTest
    {
        // A save in WO_T2 (map node 1) with the menu unfolded and the map open.
        private void OpenMap(bool aircraft, int diamonds)
        {
            GameData data = new GameData();
            data.areaType = GameAreaType.WO_T2;
            if (aircraft)
            {
                data.UpdateItemAmount(3049, 1);
            }
            data.ChangeDiamond(diamonds);
            EnterWorld(data);
            Run("click btnShow\nwait 1\nclick btnMap");
        }

        [Fact]
        public void MapNamesTheAreaFliesWithTheAircraftAndQuickEntersOnceUnlocked()
        {
            OpenMap(true, 60);
            Assert.Equal("k100002", Label("areaName"));
            Assert.Equal("k102002", Label("areaDes"));
            Assert.Equal("k50539", Label("lab_quickEnterSite"));

            // With the aircraft, area 0 asks for confirmation, then flies. The player lands on 5,5
            // facing down in WO_T1 and the map closes.
            Run("click allArea/0\nclick btnEnter");
            Assert.Equal("k111006", Dialog());
            Run("click btnAccept\nwait 1.5");
            Assert.Contains("Player @5,5 down", Show());
            Assert.DoesNotContain("Panel_Map", Show());
            Assert.Equal(GameAreaType.WO_T1, TransferManager.Instance.currGameArea);

            // Quick entry costs 50 diamonds: the first click asks and charges, taking 60 down to
            // 10. A second click with no dialog then enters WO_T2_H1_L1 at 3,4.
            Run("click btnMap\nclick allArea/1\nclick quickEnterBtn");
            Assert.Equal("k1845", Dialog());
            Run("click btnAccept");
            Assert.Equal(10, DataManager.I.currData.GetDiamond());
            Assert.Null(Dialog());
            Run("click quickEnterBtn\nclick btnAccept");
            Assert.Contains("Player @3,4 up", Show());
            Assert.Equal(GameAreaType.WO_T2_H1_L1, TransferManager.Instance.currGameArea);
            Assert.DoesNotContain("Panel_Map", Show());
        }

        [Fact]
        public void PlateShowsOnEntryHidesAfterItsTweenAndShowsAgainAfterAFlight()
        {
            // No diamonds are needed here, because this test never uses the quick entry.
            OpenMap(true, 0);
            Panel_DoorPlateShow plate = UISingleton<Panel_DoorPlateShow>.Instance;
            Assert.Equal("k100002", Label("Panel_DoorPlateTips/root/lab"));
            Run("wait 3");
            Assert.False(plate.root.activeSelf);

            Run("click allArea/0\nclick btnEnter\nclick btnAccept\nwait 1.5");
            // The flight reuses the same plate instance and shows it again with the new area's
            // name, hiding it after its tween as on first entry.
            Assert.Same(plate, UISingleton<Panel_DoorPlateShow>.Instance);
            Assert.True(plate.root.activeSelf);
            Assert.Equal("k100001", Label("Panel_DoorPlateTips/root/lab"));
            Run("wait 3");
            Assert.False(plate.root.activeSelf);
        }

        [Fact]
        public void FlightNeedsTheAircraftAndAnExploredAreaAndTheQuickEntryFiftyDiamonds()
        {
            // The aircraft is withheld to trigger the first refusal, and 10 diamonds is below the
            // 50 charge. So all three attempts fail: no aircraft, area 5 not explored, and too few
            // diamonds. Nothing is charged, quick entry stays locked and the area is unchanged.
            OpenMap(false, 10);
            Run("click allArea/0\nclick btnEnter");
            Assert.Equal("k111018", Dialog());
            Run("click btnAccept\nclick allArea/5\nclick btnEnter");
            Assert.Equal("k111004", Dialog());

            Run("click btnAccept\nclick allArea/1\nclick quickEnterBtn\nclick btnAccept\nwait 0.2");
            Assert.Equal("k5037", Dialog());
            Assert.Equal(10, DataManager.I.currData.GetDiamond());
            Assert.False(DataManager.I.currData.isOpenQuickEnter);
            Assert.Equal(GameAreaType.WO_T2, TransferManager.Instance.currGameArea);
        }
    }
}

/*
 * Runs races through the host and checks the race scripts over set-up, countdown, driving and
 * finishing. Places come from the Waypoints fields lapcoverd and waypoint, which several tests set
 * by hand before reading Game's ordering or the Position text; a normal race has four cars and a
 * rival race two.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RaceTests : Session
{
    /// <summary>
    /// Index of the one active child among the first nine; Single throws if none or several are on,
    /// so this also checks that only one is shown.
    /// </summary>
    private static int Active(string parent) => Enumerable.Range(0, 9).Single(i => Named(parent).transform.GetChild(i).gameObject.activeSelf);

    private static int Rivals => Engine.objects.Count(o => o.activeSelf && o.name.StartsWith("RivalCar") && o.name.EndsWith("(Clone)"));

    [Fact]
    public void SetUpPaintsTheCarAndPlacesTrackStartPerksRivalsAndCountdown()
    {
        PlayerPrefs.SetInt("Vehicle", 2);
        PlayerPrefs.SetInt("selectedColor", 3);
        PlayerPrefs.SetInt("selectedDisk", 2);
        Run("race normal", "wait 0.04");
        // Vehicle prefs count from 0, so Vehicle 2 paints carMaterials[2]; colour 3 is green and
        // disk 2 blue, as in the garage lists.
        Assert.Equal((Color.green, Color.blue), (host.carMaterials[2].color, host.wheel.color));
        int t = Active("Tracks");
        Assert.Equal(t, Active("Maps"));
        Assert.Equal(Named("Starts").transform.GetChild(t).GetChild(3).position, Named("SpawnPoint").transform.position);
        Transform track = Named("Tracks").transform.GetChild(t);
        var waypoints = Enumerable.Range(0, 11).Select(w => (track.GetChild(w).position.x, track.GetChild(w).position.z, true));
        var perks = Enumerable.Range(0, 10).Select(p => Named("Perks").transform.GetChild(p)).Select(p => (p.position.x, p.position.z, p.gameObject.activeSelf)).ToList();
        Assert.Equal(10, perks.Distinct().Count());
        // Assert.Subset takes the superset first, so every perk must be active and lie, in x and
        // z, on one of the track's first eleven waypoints; with Distinct, the ten perks sit on ten
        // different waypoints.
        Assert.Subset(waypoints.ToHashSet(), perks.ToHashSet());
        Assert.Equal(3, Rivals);
        // The twelve waypoints form a loop, so a lap sums twelve legs with the last returning to
        // waypoint 0; totalDistance is three laps, so a lap of 400 gives 1200.
        float lap = Enumerable.Range(0, 12).Sum(w => Vector3.Distance(track.GetChild(w).position, track.GetChild((w + 1) % 12).position));
        Assert.Equal(3 * lap, Game.totalDistance, 1);
        foreach (string count in new[] { "3", "2", "1", "GO!" })
        {
            Assert.Equal(count, Text("Countdown"));
            Run("wait 1");
        }

        host = new Host();
        Run("race rival", "wait 0.04");
        Assert.Equal((1, "2/2"), (Rivals, Text("Position")));
    }

    [Fact]
    public void AfterFourSecondsRivalsDriveTheTrackAndTheTimerRuns()
    {
        Run("race normal", "wait 4.1");
        Transform track = Named("Tracks").transform.GetChild(Active("Tracks"));
        Assert.Equal("Player", Player.name);
        foreach (string car in new[] { "Ricky", "Mendoza", "Luther", "Player" })
        {
            Waypoints waypoints = Named(car).GetComponent<Waypoints>();
            Assert.True(waypoints.enabled && !waypoints.GetComponent<Rigidbody>().isKinematic);
            Assert.Same(track, waypoints.target);
        }
        Assert.False(Named("RaceCanvas").activeSelf);
        Vector3 start = Named("Ricky").transform.position;
        Run("wait 1");
        Assert.NotEqual(start, Named("Ricky").transform.position);
        // The timer reads 0:01 though 5.1 seconds have passed, so it counts only from about the
        // end of the countdown.
        Assert.Equal("0:01", Text("Timer"));

        host = new Host();
        Run("race normal", "gui Monster Truck", "wait 4.1");
        Assert.Equal("Player1", Player.name);
    }

    [Fact]
    public void ThePlaceIsLive()
    {
        Run("race normal", "wait 5.1");
        Assert.Equal("4/4", Text("Position"));
        Run("drive 200 6");
        Assert.Equal("1/4", Text("Position"));
    }

    [Fact]
    public void FinishingThreeLapsShowsTheResultsAndPays()
    {
        PlayerPrefs.SetInt("TotalEarning", 100);
        Run("race normal", "wait 5", "drive 150 19");
        Assert.Equal(("Player", "$5000", 5100), (Text("Name1"), Text("Earnings"), Pref("TotalEarning")));
        Assert.Equal(Color.green, Named("Name1").GetComponent<Text>().color);
        // GameOver writes seconds without padding, so a timer reading 0:07 shows as 0:7 in the
        // results.
        Assert.Equal(Text("Timer").Replace(":0", ":"), Text("Time1"));
        Assert.True(Player.activeSelf);
        Run("wait 4");
        Assert.True(Named("GameOver").activeSelf && Named("ResultsPanel").activeSelf);
        Assert.Null(Player);
        Run("wait 2");
        Assert.All(Enumerable.Range(0, 15), row => Assert.True(Named("GameOver").transform.GetChild(row).gameObject.activeSelf));

        foreach (string race in new[] { "normal", "rival" })
        {
            host = new Host();
            Run("race " + race, "gui Monster Truck", "wait 5", "drive 150 19");
            // A new Host starts without saved earnings: the total is 5000 here, not 5000 added to
            // the 5100 above.
            Assert.Equal(("Player1", "$5000", 5000), (Text("Name1"), Text("Earnings"), Pref("TotalEarning")));
            Assert.Equal(Text("Timer").Replace(":0", ":"), Text("Time1"));
        }
    }

    [Fact]
    public void EarningsGoByPlace()
    {
        Run("race normal", "wait 0.02");
        int[] pay = { 5000, 2500, 1000, 0 };
        for (int place = 0; place < 4; place++)
        {
            List<string> pos = new List<string> { "Ricky", "Mendoza", "Luther" };
            pos.Insert(place, "Player");
            Game.pos = pos.ToArray();
            // Both earning prefs are reset each round so each payout is measured alone: 5000,
            // 2500, 1000 and 0 for first to fourth.
            PlayerPrefs.SetInt("TotalEarning", 100);
            PlayerPrefs.SetInt("gameEarning", 0);
            Game.GameOver(2, 7);
            Assert.Equal(100 + pay[place], Pref("TotalEarning"));
            Assert.Equal(("Player", "2:7"), (Text("Name" + (place + 1)), Text("Time" + (place + 1))));
            Assert.Equal(Color.green, Named("Name" + (place + 1)).GetComponent<Text>().color);
        }

        PlayerPrefs.SetString("RaceType", "rival");
        for (int place = 0; place < 2; place++)
        {
            Game.pos = place == 0 ? new[] { "Player", "Rival" } : new[] { "Rival", "Player" };
            PlayerPrefs.SetInt("TotalEarning", 100);
            PlayerPrefs.SetInt("gameEarning", 0);
            Game.GameOver(2, 7);
            Assert.Equal(place == 0 ? 5100 : 100, Pref("TotalEarning"));
            Assert.Equal("2:7", Text("Time" + (place + 1)));
            Assert.Equal(Color.green, Named("Time" + (place + 1)).GetComponent<Text>().color);
        }
    }

    [Fact]
    public void PlacesGoByLapsThenWaypointThenDistanceToTheNext()
    {
        Run("race normal", "wait 4.1");
        Waypoints[] cars = new[] { "Ricky", "Mendoza", "Luther", "Player" }.Select(n => Named(n).GetComponent<Waypoints>()).ToArray();
        int[] laps = { 1, 2, 1, 1 };
        int[] next = { 2, 0, 3, 3 };
        float[] gap = { 0f, 0f, 20f, 10f };
        for (int i = 0; i < 4; i++)
        {
            cars[i].lapcoverd = laps[i];
            cars[i].waypoint = next[i];
            cars[i].transform.position = cars[i].target.GetChild(3).position + new Vector3(gap[i], 0f, 0f);
        }
        // Order is by laps, then waypoint, then nearness to the next waypoint: Mendoza leads on
        // two laps; Player and Luther both head for waypoint 3, but Player is 10 from it against
        // 20; Ricky, heading for waypoint 2, is last.
        Assert.Equal(new[] { "Mendoza", "Player", "Luther", "Ricky" }, Game.chkLap(cars.Select(c => c.transform).ToList()).Select(c => c.name));
    }

    [Fact]
    public void RivalRacePlacesByTheDistanceStillToDrive()
    {
        Run("race rival", "wait 4.1");
        Waypoints rival = Named("Rival").GetComponent<Waypoints>();
        Waypoints player = Player.GetComponent<Waypoints>();
        player.lapcoverd = 1;
        Run("wait 1");
        // One lap more than the rival leaves the player less to drive and so first; giving the
        // rival two laps reverses it.
        Assert.Equal("1/2", Text("Position"));
        rival.lapcoverd = 2;
        Run("wait 1");
        Assert.Equal("2/2", Text("Position"));
        Assert.True(rival.distanceTravelCar() < player.distanceTravelCar());
    }

    [Fact]
    public void PassingTheLastWaypointCountsALap()
    {
        Run("race normal", "wait 4.1");
        Waypoints player = Player.GetComponent<Waypoints>();
        // Waypoint 11 is the last of twelve, so reaching it wraps to 0 and adds a lap.
        player.waypoint = 11;
        player.transform.position = player.target.GetChild(11).position;
        Run("wait 0.02");
        Assert.Equal((0, 1), (player.waypoint, player.lapcoverd));
        // With one lap and waypoint 0, covered is totalDistance/3 minus the gap d to waypoint 0,
        // so what remains is totalDistance − (totalDistance/3 − d) = 2/3 of totalDistance + d.
        Assert.Equal(Game.totalDistance * 2 / 3 + player.DistanceFromNextWayPoint(), player.distanceTravelCar(), 1);
    }
}

// The start: one race on track01, driven frame by frame as the engine would, with the Z and X
// steering keys held part of the time.
using System;
using UnityEngine;

static class Program
{
	static void Main()
	{
		CarCollectionControl race = RaceScene.BuildRace();
		RaceScene.StartRace(race);
		GameData gd = DataClass.Instance.gameData;
		RankManager player = race.playerRnakInfo;

		const int fps = 30;
		for (int frame = 1; frame <= fps * 40; frame++)
		{
			// Every 10 seconds: steer up (Z) for 2 s, straight for 2 s, down (X) for 2 s.
			float t = frame / (float)fps % 10;
			Input.SetKey(KeyCode.Z, t < 2);
			Input.SetKey(KeyCode.X, t >= 4 && t < 6);
			Host.Step(1f / fps);

			if (frame % fps == 0)
				Console.WriteLine("{0,3}s  lap {1}  {2,4:P0}  rank {3}/{4}  speed {5,5:0.0}  side {6,5:0.0}  coins {7}",
					frame / fps, player.currntRound + 1, player.currentPercent, race.GetPlayerPos(), race.GetRacerCount(),
					race.playerControl.currentSpeed, race.playerControl.move, gd.GoldGetNum);
		}

		race.DisableCarControl();
		Console.WriteLine("Finished: place {0} of {1}, {2:0} m driven, {3} coins.",
			race.GetPlayerPos(), race.GetRacerCount(), race.GetPlayerStreetDistance(), gd.GoldGetNum);
	}
}

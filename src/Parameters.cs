/*
 * Holds static values that last across scenes: runtime flags in Variables and, in Constants, the
 * time limit, the store package name and the game states.
 */
using UnityEngine;

public class Parameters  {

public static class Variables
{
public static int Money=0;
public static int GameScore=0;
public static bool IsReady;
public static bool isGameSlow;
public static bool Sound;
public static Constants.GAME_STATES GameState;
public static bool isGamePaused;
}


public static class Constants
{

public static float TimeLimit;
public static string PACKAGE_NAME = "com.fenmevik.real.subway.train.simulator";

// Game Parameters
public  enum GAME_STATES
		{
		In_Game,
		In_Pause,
		In_Briefing,
		In_GameOver
		}
		
}

}

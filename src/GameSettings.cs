/*
 * Provides static accessors for the two- and three-star coefficients and the starting coin count.
 * Each call reads the controller returned by GameLevelsManager.GetSceneController, so values
 * follow whichever controller it currently returns.
 */
using UnityEngine;
using Obvobex.AGUI.Message;
using Pirates.Tool;

public static class GameSettings
{
    static CannonBallsSceneController SceneController
    {
        get { return GameLevelsManager.GetSceneController(); }
    }

    static CannonBallsSceneController sceneController;

    public static float GetTwoStarCoeff()
    {
        return SceneController.twoStar;
    }

    public static float GetThreeStarCoeff()
    {
        return SceneController.threeStar;
    }

    public static int GetStartCoins()
    {
        return SceneController.startGameCoins;
    }


}

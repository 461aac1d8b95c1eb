/*
 * Keeps one sound table: Instantiate loads the Sound/GameSoundData asset from Resources on first
 * use, and when that asset is missing makes a blank instance, so callers always get an object.
 */
using UnityEngine;

namespace Zalvivia
{
    /// <summary>
    /// Sound table: each field is the Resources path of an AudioClip.
    /// </summary>
    public class GameSoundData : ScriptableObject
    {
        private static GameSoundData _GameSoundData;

        public static GameSoundData Instantiate
        {
            get
            {
                // Unity's null check is also true for a destroyed asset, so a destroyed table is
                // loaded again on next use.
                if (_GameSoundData == null)
                {
                    _GameSoundData = Resources.Load<GameSoundData>("Sound/GameSoundData");
                    if (_GameSoundData == null)
                    {
                        _GameSoundData = CreateInstance<GameSoundData>();
                    }
                }
                return _GameSoundData;
            }
        }

        public string Button_Click;
        public string Common_Reward;
        public string Common_Unlock;
        public string MiniGame_Break_01;
        public string MiniGame_BreakObstacle;
        public string MiniGame_Failue;
        public string MiniGame_Success;
        public string MixtureGame_BG;
    }
}

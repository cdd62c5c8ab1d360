/*
 * A base for achievement components. Awake hooks the level-loaded callback and OnDestroy unhooks
 * it, so subclasses resubscribe to game messages through SybscribleToEvent after every level load.
 */
using UnityEngine;

namespace Pirates.Achievements
{
    public abstract class BaseAchievement : MonoBehaviour
    {
        protected virtual void Awake()
        {
            SceneManager.AddOnLevelWasLoadListner(OnLevelWasLoaded);
        }


        protected virtual void OnDestroy()
        {
            SceneManager.RemOnLevelWasLoadListner(OnLevelWasLoaded);
        }

        protected virtual void OnLevelWasLoaded()
        {
            SybscribleToEvent();
        }

        protected abstract void SybscribleToEvent();
        public abstract void Reset();
        public abstract void Save();
    }

}

using System;

namespace Sydelio.Common
{
    /// <summary>
    /// Singleton for plain classes. The first read of Instance builds T through its private
    /// parameterless constructor and then calls OnAwake; the instance lives for the whole run.
    /// </summary>
    public abstract class Service<T> where T : Service<T>
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Stored before OnAwake runs, so OnAwake can already use Instance.
                    _instance = (T)Activator.CreateInstance(typeof(T), true);
                    _instance.OnAwake();
                }
                return _instance;
            }
        }

        public virtual void OnAwake()
        {
        }
    }
}

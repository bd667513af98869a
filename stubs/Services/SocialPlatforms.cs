// Stand-in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms): until a platform is activated, Social.Active is a local platform with nobody signed in; sign-in always succeeds at once.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        private static ISocialPlatform _active;

        /// <summary>
        /// The platform in use; set to null, it starts again from a new local platform.
        /// </summary>
        public static ISocialPlatform Active
        {
            get
            {
                if (_active == null)
                {
                    _active = new Local();
                }
                return _active;
            }
            set { _active = value; }
        }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }

    public interface ILocalUser
    {
        bool authenticated { get; }

        string userName { get; }

        void Authenticate(Action<bool> callback);
    }

    internal class Local : ISocialPlatform
    {
        private readonly LocalUser _localUser = new LocalUser("Local");

        public ILocalUser localUser
        {
            get { return _localUser; }
        }
    }

    /// <summary>
    /// The player on this device; Authenticate signs in at once and calls back with true.
    /// </summary>
    internal class LocalUser : ILocalUser
    {
        private readonly string _platformName;

        public LocalUser(string platformName)
        {
            _platformName = platformName;
        }

        public bool authenticated { get; private set; }

        public string userName
        {
            get { return "Player"; }
        }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Debug.Log(_platformName + ": signed in as " + userName);
            if (callback != null)
            {
                callback(true);
            }
        }
    }
}

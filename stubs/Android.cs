// Stand-in for the game engine's Android bridge (AndroidJavaClass, AndroidJavaObject): it answers only the Java calls the scripts make.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args) { Call<object>(methodName, args); }

        /// <summary>Any other class (the push-notification one) prints what it was asked.</summary>
        public virtual T Call<T>(string methodName, params object[] args)
        {
            // Unlike the engine, which calls the Java method, this prints the call and returns
            // default(T): for a class a.b.C, Call("m", 1, "x") prints "C.m(1, x)".
            Engine.Out.WriteLine(className.Split('.').Last() + "." + methodName + "(" + string.Join(", ", args) + ")");
            return default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") return (T)(object)Activity.Current;
            throw new InvalidOperationException("no static field " + className + "." + fieldName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (className == "java.util.Locale" && methodName == "getDefault") return (T)(object)new Locale();
            throw new InvalidOperationException("no static method " + className + "." + methodName);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    /// <summary>The player's current activity: the achievements the game adds and unlocks, and the package name.</summary>
    sealed class Activity : AndroidJavaObject
    {
        internal static Activity Current = new Activity();
        readonly SortedDictionary<int, (string title, int iconBytes, bool unlocked)> m_achievements = new SortedDictionary<int, (string, int, bool)>();

        internal Activity() : base("com.unity3d.player.UnityPlayerActivity") { }

        public override T Call<T>(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "addAchievement":
                    m_achievements[(int)args[0]] = ((string)args[1], ((byte[])args[2]).Length, false);
                    return default(T);
                case "unlockAchievement":
                    var entry = m_achievements[(int)args[0]];
                    m_achievements[(int)args[0]] = (entry.title, entry.iconBytes, true);
                    return default(T);
                case "getAchievements":
                    return (T)(object)string.Join("\n", m_achievements.Select(a => a.Key + "|" + a.Value.title + "|" + (a.Value.unlocked ? "unlocked" : "locked")));
                case "getPackageName":
                    return (T)(object)"com.example.puzzles";
            }
            return base.Call<T>(methodName, args);
        }
    }

    /// <summary>java.util.Locale's default, read from the LANG variable (unset, C or POSIX: en, US).</summary>
    sealed class Locale : AndroidJavaObject
    {
        internal Locale() : base("java.util.Locale") { }

        public override T Call<T>(string methodName, params object[] args)
        {
            // Taken from the host's LANG variable, so de_DE.UTF-8 gives de and DE. On a device,
            // the default locale comes from its settings.
            string lang = (Environment.GetEnvironmentVariable("LANG") ?? string.Empty).Split('.', '@')[0];
            string[] parts = lang == string.Empty || lang == "C" || lang == "POSIX" ? new[] { "en", "US" } : lang.Split('_');
            if (methodName == "getLanguage") return (T)(object)parts[0].ToLowerInvariant();
            if (methodName == "getCountry") return (T)(object)(parts.Length > 1 ? parts[1].ToUpperInvariant() : string.Empty);
            return base.Call<T>(methodName, args);
        }
    }
}

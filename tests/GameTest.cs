using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one global state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts the game at the menu from empty PlayerPrefs and fresh game statics, as a new install
    /// would; collects the log so a test fails on any exception.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly List<string> log = new List<string>();

        protected GameTest() : this(null) { }

        /// <summary>prefs: PlayerPrefs to have before the start, e.g. "stickman_crystal=20".</summary>
        protected GameTest(params string[] prefs)
        {
            Engine.PrintLog = false;
            Host.Output = TextWriter.Null;
            Application.logMessageReceived += OnLog;
            // The last test's objects go first: their OnDestroy still sees the statics they set up.
            Engine.Reset();
            ResetGameStatics();
            UnityEngine.Random.InitState(7);
            Host.Start(null, () =>
            {
                foreach (string pref in prefs ?? new string[0])
                {
                    string[] pair = pref.Split('=');
                    int number;
                    if (int.TryParse(pair[1], out number)) PlayerPrefs.SetInt(pair[0], number);
                    else PlayerPrefs.SetString(pair[0], pair[1]);
                }
            });
        }

        void OnLog(string message, string stackTrace, LogType type)
        {
            log.Add(type + ": " + message + (type == LogType.Exception ? stackTrace : ""));
        }

        static Dictionary<FieldInfo, object> firstValues;

        /// <summary>Static fields of the game's classes back to the values they had at the first start.</summary>
        static void ResetGameStatics()
        {
            if (firstValues == null)
            {
                firstValues = new Dictionary<FieldInfo, object>();
                foreach (Type type in typeof(Main).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
                {
                    RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (!field.IsLiteral && !field.IsInitOnly) firstValues[field] = Copy(field.GetValue(null));
                    }
                }
            }
            foreach (var pair in firstValues) pair.Key.SetValue(null, Copy(pair.Value));
        }

        static object Copy(object value)
        {
            var array = value as Array;
            return array != null ? array.Clone() : value;
        }

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            string[] exceptions = log.Where(line => line.StartsWith("Exception")).ToArray();
            Assert.True(exceptions.Length == 0, string.Join("\n", exceptions));
        }

        protected static void Run(params string[] commands)
        {
            foreach (string command in commands) Assert.True(Host.Execute(command), command);
        }

        protected static GameObject At(string path)
        {
            GameObject go = Engine.FindPath(path);
            Assert.True(go != null, "nothing at " + path);
            return go;
        }

        protected static bool Shown(string path) { return At(path).activeInHierarchy; }

        protected static string Text(string path) { return At(path).GetComponent<Text>().text; }

        protected static float Value(string path) { return At(path).GetComponent<Slider>().value; }

        protected static string SceneName { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }
    }
}

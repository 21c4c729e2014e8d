// Stand-in for the Unity engine's PlayerPrefs: values kept in memory, written by Save to a text file in
// Application.persistentDataPath and read back at first use. Also the billing stand-in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> _values;

        private static string filePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        private static Dictionary<string, object> values
        {
            get
            {
                if (_values != null) return _values;
                _values = new Dictionary<string, object>();
                if (!File.Exists(filePath)) return _values;
                foreach (string[] line in File.ReadAllLines(filePath).Select(l => l.Split('\t', 3)).Where(l => l.Length == 3))
                {
                    _values[line[1]] = line[0] == "i" ? int.Parse(line[2], CultureInfo.InvariantCulture)
                        : line[0] == "f" ? float.Parse(line[2], CultureInfo.InvariantCulture) : (object)line[2];
                }
                return _values;
            }
        }

        internal static void Forget() { _values = null; }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return values.TryGetValue(key, out object value) && value is float f ? f : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out object value) && value is string s ? s : defaultValue;
        }

        public static void SetInt(string key, int value) { values[key] = value; }

        public static void SetFloat(string key, float value) { values[key] = value; }

        public static void SetString(string key, string value) { values[key] = value; }

        public static bool HasKey(string key) { return values.ContainsKey(key); }

        public static void DeleteAll() { values.Clear(); }

        /// <summary>
        /// Only this method writes the file, so values set without calling Save are lost when the
        /// process ends. Unity also writes PlayerPrefs to disk by itself when the application
        /// quits.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(filePath, values.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + p.Key + "\t"
                + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }
    }

    /// <summary>
    /// Billing stand-in: the store is not reached. Every purchase is answered unpaid; only a test's own
    /// call to AnswerPaid may make it answer paid.
    /// </summary>
    public static class BillingStandIn
    {
        private static bool _answersPaid;

        public static void AnswerPaid(bool paid) { _answersPaid = paid; }

        public static void Buy(string productId, Action<bool> answer) { answer(_answersPaid); }
    }
}

/*
 * Key-value store for saved settings. Typed getters take a default to return for missing keys,
 * which is false, 0 or default(DateTime) unless another is given, and matching typed setters write
 * values, DateTime included. Keys can be tested or deleted singly or all at once, and Save is a
 * separate call from the setters.
 */
using UnityEngine;
using System;

namespace Cynora.Persistence {
    public interface IPersistentStore {
        bool GetBool(string key, bool defaultValue = false);

        int GetInt(string key, int defaultValue = 0);

        float GetFloat(string key, float defaultValue = 0);

        string GetString(string key, string defaultValue = "");

        DateTime GetDate(string key, DateTime defaultValue = default(DateTime));

        void SetBool(string key, bool value);

        void SetInt(string key, int value);

        void SetFloat(string key, float value);

        void SetString(string key, string value);

        void SetDate(string key, DateTime value);

        void DeleteAll();

        void DeleteKey(string key);

        bool HasKey(string key);

        void Save();
    }
}

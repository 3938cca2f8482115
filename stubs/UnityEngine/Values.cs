// A plain stand-in for the UnityEngine host, which these machines lack: the values, input, sound,
// text and scene calls that the scripts use. What a player would see or hear is written on the console.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y) : this(x, y, 0)
        {
        }

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static float Distance(Vector2 a, Vector2 b)
        {
            return MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        }
    }

    public struct Color32
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume;
        public float pitch;
        public bool loop;

        public void Play()
        {
            Console.WriteLine("sound " + clip.name);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only five keys exist here, and their numeric values differ from Unity's KeyCode.
        /// </summary>
        A, D, LeftArrow, RightArrow, UpArrow
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key)
        {
            return Engine.held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return GetKey(key) && !Engine.heldBefore.Contains(key);
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Random
    {
        private static System.Random generator = new System.Random(0);

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // Both ends included.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (float)(generator.Next() / (double)(int.MaxValue - 1)) * (maxInclusive - minInclusive);
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            return generator.Next(minInclusive, maxExclusive);
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Prefs live in memory and are cleared by Engine.Begin; Unity keeps them on disk between
        /// runs.
        /// </summary>
        internal static Dictionary<string, float> floats = new Dictionary<string, float>();

        public static float GetFloat(string key, float defaultValue)
        {
            return floats.TryGetValue(key, out float value) ? value : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            floats[key] = value;
        }
    }

    public static class Application
    {
        /// <summary>
        /// Quit only sets Engine.quit; Unity ends the player, and does nothing in the Editor.
        /// </summary>
        public static void Quit()
        {
            Console.WriteLine("quit");
            Engine.quit = true;
        }
    }

    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are ignored; Unity's attribute keeps them as min and max.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class HideInInspector : Attribute
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        private string shown;

        public string text
        {
            get { return shown; }
            set
            {
                shown = value;
                Console.WriteLine("text " + value);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.pending = sceneBuildIndex;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = Engine.scene };
        }
    }
}

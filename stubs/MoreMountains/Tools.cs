// Stand-in for the Corgi Engine's MoreMountains.Tools helpers, not the real plug-in:
// MMFade, MMMaths, LoadingSceneManager, TimedAutoDestroy and InformationAttribute as src/ calls them.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace MoreMountains.Tools
{
    public static class MMFade
    {
        /// <summary>Coroutine moving the image's colour to <paramref name="color"/> over <paramref name="duration"/> seconds of game time.</summary>
        public static IEnumerator FadeImage(Image target, float duration, Color color)
        {
            if (target == null)
                yield break;
            Color start = target.color;
            float elapsed = 0f;
            while (elapsed < duration)
            {
                target.color = Color.Lerp(start, color, elapsed / duration);
                yield return null;
                if (target == null)
                    yield break;
                elapsed += Time.deltaTime;
            }
            target.color = color;
        }
    }

    public static class MMMaths
    {
        /// <summary>Maps x from the range [a, b] onto [c, d] (not clamped).</summary>
        public static float Remap(float x, float a, float b, float c, float d)
        {
            return c + (x - a) / (b - a) * (d - c);
        }
    }

    public static class LoadingSceneManager
    {
        /// <summary>Loads the scene by name (the real one shows a loading screen first).</summary>
        public static void LoadScene(string sceneToLoad)
        {
            SceneManager.LoadScene(sceneToLoad);
        }
    }

    /// <summary>Destroys its GameObject TimeBeforeDestruction seconds (game time) after it is enabled.</summary>
    public class TimedAutoDestroy : MonoBehaviour
    {
        public float TimeBeforeDestruction = 2f;

        protected virtual void OnEnable()
        {
            StartCoroutine(Destruction());
        }

        protected virtual void OnDisable()
        {
            StopAllCoroutines();
        }

        protected virtual IEnumerator Destruction()
        {
            yield return new WaitForSeconds(TimeBeforeDestruction);
            Destroy(gameObject);
        }
    }

    /// <summary>Inspector note on a field; holds its values only.</summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class InformationAttribute : Attribute
    {
        public enum InformationType { Error, Info, None, Warning }

        public string Message;
        public InformationType Type;
        public bool MessageAfterProperty;

        public InformationAttribute(string message, InformationType type, bool messageAfterProperty)
        {
            Message = message;
            Type = type;
            MessageAfterProperty = messageAfterProperty;
        }
    }
}

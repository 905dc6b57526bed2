// Stand-in for the Unity engine's modules that src/ calls (scene loading, UI image, TextMesh Pro
// text, Windows speech), not the modules themselves. There is no microphone: the host hands in a
// heard phrase as text.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityStandIn;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// At the end of the frame the loaded scene's objects go and the named scene is built.
        /// </summary>
        public static void LoadScene(string sceneName) => Host.pendingScene = sceneName;
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text = "";
        public void SetText(string sourceText) => text = sourceText;
    }
}

namespace UnityEngine.Windows.Speech
{
    public enum ConfidenceLevel { High, Medium, Low, Rejected }

    public struct PhraseRecognizedEventArgs
    {
        public readonly string text;
        internal PhraseRecognizedEventArgs(string text) => this.text = text;
    }

    public abstract class PhraseRecognizer : IDisposable
    {
        private static readonly List<PhraseRecognizer> running = new List<PhraseRecognizer>();

        public delegate void PhraseRecognizedDelegate(PhraseRecognizedEventArgs args);
        public event PhraseRecognizedDelegate OnPhraseRecognized;
        public bool IsRunning => running.Contains(this);

        public void Start()
        {
            if (!IsRunning) running.Add(this);
        }

        public void Stop() => running.Remove(this);

        /// <summary>
        /// There is nothing native to free, so disposing only stops it.
        /// </summary>
        public void Dispose() => Stop();

        protected abstract bool Knows(string phrase);

        /// <summary>
        /// Each running recognizer reports the phrase when it knows it.
        /// </summary>
        internal static void Hear(string phrase)
        {
            foreach (var recognizer in running.ToList())
            {
                if (recognizer.Knows(phrase)) recognizer.OnPhraseRecognized?.Invoke(new PhraseRecognizedEventArgs(phrase));
            }
        }
    }

    public sealed class KeywordRecognizer : PhraseRecognizer
    {
        private readonly string[] keywords;

        /// <summary>
        /// Heard phrases come in as certain, so every confidence level is met.
        /// </summary>
        public KeywordRecognizer(string[] keywords, ConfidenceLevel minimumConfidence) => this.keywords = keywords;

        protected override bool Knows(string phrase) => Array.IndexOf(keywords, phrase) >= 0;
    }
}

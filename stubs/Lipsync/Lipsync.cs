// Stand-in for the 2-D lip-sync library (namespace Tortatro; the game also named it Unigayo): sequences of mouth
// shapes over time, a database of them by localisation key, and an animator that shows the mouth sprite of the
// current shape in the current mood on its SpriteRenderer while a sequence plays.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tortatro
{
    [Serializable]
    public class LipsyncKey
    {
        public float time;
        public string shape;
    }

    [Serializable]
    public class LipsyncSequence
    {
        public string key;
        public List<LipsyncKey> keys = new List<LipsyncKey>();

        /// <summary>The shape at a fraction (0..1) of the sequence's span.</summary>
        public string ShapeAt(float fraction)
        {
            float end = keys.Count > 0 ? keys[keys.Count - 1].time : 0f;
            string shape = "Rest";
            foreach (var k in keys) if (k.time <= fraction * end) shape = k.shape;
            return shape;
        }
    }

    public class LipsyncSequenceDatabase : ScriptableObject
    {
        public List<LipsyncSequence> sequences = new List<LipsyncSequence>();
        public LipsyncSequence GetSequence(string key) { return sequences.Find(s => s.key == key); }
    }

    [Serializable]
    public class MouthShape
    {
        public string mood;
        public string shape;
        public Sprite sprite;
    }

    [Serializable]
    public class MouthSet
    {
        public List<MouthShape> shapes = new List<MouthShape>();
        public bool HasMood(string mood) { return shapes.Exists(s => s.mood == mood); }
        public Sprite Get(string mood, string shape)
        {
            MouthShape found = shapes.Find(s => s.mood == mood && s.shape == shape);
            return found != null ? found.sprite : null;
        }
    }

    public class Lipsync2DAnimator : MonoBehaviour
    {
        public MouthSet mouthSet;
        LipsyncSequence sequence;
        float duration, time;
        string mood = "Neutral";

        public bool isPlaying { get { return sequence != null; } }

        public void Play(LipsyncSequence sequence, float duration, string mood)
        {
            this.sequence = sequence;
            this.duration = duration;
            this.mood = mood;
            time = 0f;
            Show("Rest");
        }

        public void Stop()
        {
            sequence = null;
            Show("Rest");
        }

        public void SetMood(string mood)
        {
            this.mood = mood;
            Show(sequence != null ? sequence.ShapeAt(time / duration) : "Rest");
        }

        void Update()
        {
            if (sequence == null) return;
            time += Time.deltaTime;
            if (time >= duration) Stop();
            else Show(sequence.ShapeAt(time / duration));
        }

        void Show(string shape)
        {
            var spriteRenderer = GetComponent<SpriteRenderer>();
            Sprite sprite = mouthSet != null ? mouthSet.Get(mood, shape) : null;
            if (spriteRenderer != null && sprite != null) spriteRenderer.sprite = sprite;
        }
    }
}

// Stand-in for Unity's audio: AudioClip holds real float samples; AudioSource keeps its state and
// plays nothing; Microphone has one device recording silence, its position advancing with wall
// time (even inside one frame) until the clip is full.
using System;
using System.Diagnostics;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        float[] data;
        int channels;
        int frequency;

        public int samples
        {
            get { return data.Length / channels; }
        }

        public float length
        {
            get { return (float)samples / frequency; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.data = new float[lengthSamples * channels];
            clip.channels = channels;
            clip.frequency = frequency;
            return clip;
        }

        public bool GetData(float[] buffer, int offsetSamples)
        {
            int start = offsetSamples * channels;
            // Copies only up to the clip's end and leaves the rest of the buffer as it was. Unity
            // wraps a read that runs past the end back to the clip's start.
            Array.Copy(data, start, buffer, 0, Math.Min(buffer.Length, data.Length - start));
            return true;
        }

        public bool SetData(float[] buffer, int offsetSamples)
        {
            int start = offsetSamples * channels;
            Array.Copy(buffer, 0, data, start, Math.Min(buffer.Length, data.Length - start));
            return true;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool mute;
        public void Play()
        {
        }

        public void Stop()
        {
        }

        public void Pause()
        {
        }

        public void UnPause()
        {
        }

        public void PlayOneShot(AudioClip oneShot)
        {
        }
    }

    public static class Microphone
    {
        static AudioClip recording;
        static bool looping;
        static readonly Stopwatch clock = new Stopwatch();

        public static string[] devices
        {
            get { return new string[] { "Stand-in Microphone" }; }
        }

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            recording = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
            looping = loop;
            clock.Restart();
            return recording;
        }

        public static void End(string deviceName)
        {
            recording = null;
        }

        public static bool IsRecording(string deviceName)
        {
            if (recording != null && !looping && clock.Elapsed.TotalSeconds >= recording.length)
            {
                recording = null;
            }
            return recording != null;
        }

        public static int GetPosition(string deviceName)
        {
            if (!IsRecording(deviceName))
            {
                return 0;
            }
            long written = (long)(clock.Elapsed.TotalSeconds * recording.samples / recording.length);
            return (int)(written % recording.samples);
        }
    }
}

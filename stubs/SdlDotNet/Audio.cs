// A small replacement of SDL.NET over Tao.Sdl: SDL_mixer sounds and music, with only the members Minima calls.
using System;
using System.IO;
using SdlDotNet.Core;
using Tao.Sdl;

namespace SdlDotNet.Audio
{
    /// <summary>
    /// A sound effect, played on the first free channel.
    /// </summary>
    public class Sound
    {
        private readonly IntPtr _chunk;

        public Sound(string file)
        {
            Mixer.Open();
            _chunk = Native.Load(file, SdlMixer.Mix_LoadWAV);
        }

        public int Volume
        {
            set => SdlMixer.Mix_VolumeChunk(_chunk, value);
        }

        public void Play()
        {
            SdlMixer.Mix_PlayChannel(-1, _chunk, 0);
        }
    }

    /// <summary>
    /// A piece of music for MusicPlayer.
    /// </summary>
    public class Music
    {
        internal readonly IntPtr Handle;

        public Music(string file)
        {
            Mixer.Open();
            Handle = Native.Load(file, SdlMixer.Mix_LoadMUS);
        }
    }

    /// <summary>
    /// SDL_mixer's single music channel.
    /// </summary>
    public static class MusicPlayer
    {
        private static Music _music;

        public static int Volume
        {
            set => SdlMixer.Mix_VolumeMusic(value);
        }

        public static bool IsPlaying => SdlMixer.Mix_PlayingMusic() != 0;

        public static void Load(Music music)
        {
            _music = music;
        }

        /// <summary>
        /// Starts the loaded music; -1 loops for ever.
        /// </summary>
        public static void FadeIn(int loops, int milliseconds)
        {
            SdlMixer.Mix_FadeInMusic(_music.Handle, loops, milliseconds);
        }

        public static void Fadeout(int milliseconds)
        {
            SdlMixer.Mix_FadeOutMusic(milliseconds);
        }
    }

    /// <summary>
    /// Opens SDL's audio and the mixer on first use, since sounds may be loaded before the video mode is set.
    /// </summary>
    internal static class Mixer
    {
        private static bool _isOpen;

        internal static void Open()
        {
            if (_isOpen)
            {
                return;
            }
            if (!TryOpen())
            {
                // With no sound card, SDL's silent dummy driver stands in so that the game still runs.
                Sdl.SDL_QuitSubSystem(Sdl.SDL_INIT_AUDIO);
                Environment.SetEnvironmentVariable("SDL_AUDIODRIVER", "dummy");
                if (!TryOpen())
                {
                    throw new IOException($"audio: {Sdl.SDL_GetError()}");
                }
            }
            _isOpen = true;
        }

        private static bool TryOpen()
        {
            return Sdl.SDL_InitSubSystem(Sdl.SDL_INIT_AUDIO) == 0 &&
                SdlMixer.Mix_OpenAudio(SdlMixer.MIX_DEFAULT_FREQUENCY, (short)SdlMixer.MIX_DEFAULT_FORMAT, 2, 1024) == 0;
        }
    }
}

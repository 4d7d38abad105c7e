// Stand-in for CRIWARE's CRI Mana movies (CriMana.Player, CriManaMovieMaterial and its controllers): plain, renders nothing; a movie plays for one second of game time.
using System.IO;
using UnityEngine;

namespace CriMana
{
    public class Player
    {
        public enum Status { Stop, Playing = 5, PlayEnd, Error }
        public enum SetMode { New }

        internal const float MovieLength = 1f;

        CriFsBinder binder;
        string path;
        float elapsed;

        public Status status { get; private set; }
        public bool additiveMode { get; set; }

        /// <summary>
        /// Ignored; the real player sets the movie's audio volume.
        /// </summary>
        public void SetVolume(float volume) { }

        public bool SetFile(CriFsBinder binder, string moviePath, SetMode setMode = SetMode.New)
        {
            if (string.IsNullOrEmpty(moviePath)) return false;
            this.binder = binder;
            path = binder == null ? CriWare.FullPath(moviePath) : moviePath;
            return true;
        }

        /// <summary>
        /// Goes straight from Stop to Playing or Error, skipping the real player's header-decoding
        /// and preparation states.
        /// </summary>
        public void Start()
        {
            elapsed = 0f;
            bool found = path != null && (binder != null ? binder.GetFileSize(path) >= 0 : File.Exists(path));
            status = found ? Status.Playing : Status.Error;
        }

        public void Stop() { status = Status.Stop; elapsed = 0f; }

        public void Update()
        {
            if (status != Status.Playing) return;
            elapsed += Time.deltaTime;
            if (elapsed >= MovieLength) { elapsed = MovieLength; status = Status.PlayEnd; }
        }

        public long GetTime() { return (long)(elapsed * 1000f); }
    }
}

public class CriManaMovieMaterial : MonoBehaviour
{
    CriMana.Player _player;

    public CriMana.Player player { get { return _player ?? (_player = new CriMana.Player()); } }

    public void Play() { player.Start(); }

    public void Stop() { player.Stop(); }

    protected virtual void Update() { if (_player != null) _player.Update(); }

    protected virtual void OnDestroy() { if (_player != null) _player.Stop(); }
}

public class CriManaMovieController : CriManaMovieMaterial { }

public class CriManaMovieControllerForUI : CriManaMovieMaterial { }

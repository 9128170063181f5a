// Stand-in for Android.Media.MediaPlayer: plays asset files by printing "sound: <asset name>", with
// the player's states (a stopped player must be prepared again before it starts).
using System.IO;
using Java.Lang;
using StandIn;

namespace Android.Media
{
    public class MediaPlayer : Java.Lang.Object
    {
        private enum State { Idle, Initialized, Prepared, Started, Stopped, End }

        private State state = State.Idle;
        private string source;

        public bool IsPlaying => state == State.Started;

        public void SetDataSource(Java.IO.FileDescriptor fd, long offset, long length)
        {
            if (state != State.Idle) throw new IllegalStateException("setDataSource called in state " + state);
            source = Path.GetFileName(fd.Path);
            state = State.Initialized;
        }

        public void SetVolume(float leftVolume, float rightVolume) { }

        public void Prepare()
        {
            if (state != State.Initialized && state != State.Stopped) throw new IllegalStateException("prepare called in state " + state);
            state = State.Prepared;
        }

        public void Start()
        {
            if (state != State.Prepared && state != State.Started) throw new IllegalStateException("start called in state " + state);
            state = State.Started;
            Device.Print("sound: " + source);
        }

        /// <summary>Frees the player; no call but Release works after it.</summary>
        public void Release() => state = State.End;

        public void Stop()
        {
            if (state != State.Prepared && state != State.Started && state != State.Stopped) throw new IllegalStateException("stop called in state " + state);
            state = State.Stopped;
        }
    }
}

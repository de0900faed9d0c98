// Stand-in for the host program's plug-in interface: the host defines these types and hands
// them to its plug-ins; this holds only the members that BRISARIARadio implements and uses.
namespace centrafuse.Plugins
{
    public enum RADIO_DIRECTION { RADIO_TUNE_UP, RADIO_TUNE_DOWN }

    public enum RADIO_TUNE_BAND { RADIO_FM, RADIO_AM1, RADIO_AM2 }

    public interface ICFRadio
    {
        string RadioDevice { get; }
        bool InitializeRadio();
        void ShutdownRadio();
        void Mute();
        void UnMute();
        void StandbyRadio(int currentFreq);
        bool ResumeRadio(int currentFreq);
        int TuneFreq(int freq);
        int SeekFreq(RADIO_DIRECTION searchDirection, int currentFreq);
        bool SetTuneBand(RADIO_TUNE_BAND band);
        int GetStation();
        string GetRDSInformation();
        bool StereoLockSupport();
        bool StereoLock();
    }
}

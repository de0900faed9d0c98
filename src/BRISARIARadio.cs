/*
 * Implements the Centrafuse ICFRadio plugin interface on top of the native radio.dll, mapping each
 * host call onto one or more of its exports. Startup runs Find and then OpenRadio, shutdown runs
 * CloseRadio, and standby and resume reuse those same two paths. Tuning, seeking and band changes
 * call the native exports and then read the device state back through GetRadio into a RadioCtr,
 * whose Freq and CurrentBand fields feed GetStation and GetBand. No state is cached in the object,
 * so every query goes to the device, and a failed read yields 0.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using centrafuse.Plugins;

namespace SYROREX 
{
    /// <summary>
    /// Has no instance fields, so each method's result depends only on what the native calls
    /// return.
    /// </summary>
    public class BRISARIARadio : ICFRadio 
    {
        [DllImport("radio.dll", EntryPoint="_AheadSeek@0")]
        public static extern int AheadSeek();
        
        [DllImport("radio.dll", EntryPoint="_Auto@0")]
        public static extern int Auto();
        
        [DllImport("radio.dll", EntryPoint="_BackSeek@0")]
        public static extern int BackSeek();
        
        [DllImport("radio.dll", EntryPoint="_CloseRadio@0")]
        public static extern bool CloseRadio();
        
        [DllImport("radio.dll", EntryPoint="_AM_FM@0")]
        public static extern bool AmFmSwitch();
        
        [DllImport("radio.dll", EntryPoint="_GainStaion@4")]
        public static extern int GainStation(ref int station);
        
        [DllImport("radio.dll", EntryPoint="_Mute@0")]
        public static extern bool MuteRadio();
        
        [DllImport("radio.dll", EntryPoint="_OpenRadio@0")]
        public static extern bool OpenRadio(); 
        
        [DllImport("radio.dll", EntryPoint="_OpenSY@0")]
        public static extern bool OpenSY();
        
        [DllImport("radio.dll", EntryPoint="_SetFreq@4")]
        public static extern bool SetFrequency(short frequency);
        
        [DllImport("radio.dll", EntryPoint="_SetVolume@4")]
        public static extern bool SetVolume(byte volume);
        
        [DllImport("radio.dll", EntryPoint="_auto1@0")]
        public static extern bool Auto1();
        
        [DllImport("radio.dll", EntryPoint="_autostatus@0")]
        public static extern int AutoStatus();
        
        [DllImport("radio.dll", EntryPoint="_ctrl@4")]
        public static extern int Control(int control);
        
        [DllImport("radio.dll", EntryPoint="_find@0")]
        public static extern bool Find();
        
        [DllImport("radio.dll", EntryPoint="_flag@0")]
        public static extern int Flag();
        
        [DllImport("radio.dll", EntryPoint="_geteffect@4")]
        public static extern int GetEffect(int effect);
        
        /// <summary>
        /// Fills the caller's RadioCtr in place through the ref, and the bool result tells whether
        /// the fields are valid.
        /// </summary>
        [DllImport("radio.dll", EntryPoint="_getradio@4")]
        public static extern bool GetRadio(ref RadioCtr radio);
        
        [DllImport("radio.dll", EntryPoint="_getreport@12")]
        public static extern int GetReport(int value1, int value2, int value3);
        
        [DllImport("radio.dll", EntryPoint="_getreport2@4")]
        public static extern int GetReport2(int report);
        
        [DllImport("radio.dll", EntryPoint="_identify@0")]
        public static extern int Identify();
        
        [DllImport("radio.dll", EntryPoint="_interrupt_data@0")]
        public static extern int InterruptData();
        
        [DllImport("radio.dll", EntryPoint="_iszbj@8")]
        public static extern int IsZbj(int value1, int value2);
        
        [DllImport("radio.dll", EntryPoint="_opencd@0")]
        public static extern int OpenCd();
        
        [DllImport("radio.dll", EntryPoint="_returnstate@4")]
        public static extern int ReturnState(int state);
        
        [DllImport("radio.dll", EntryPoint="_returnstation@0")]
        public static extern int ReturnStation();
        
        [DllImport("radio.dll", EntryPoint="_save@4")]
        public static extern bool Save(short station);
        
        [DllImport("radio.dll", EntryPoint="_scan@0")]
        public static extern int Scan();
        
        [DllImport("radio.dll", EntryPoint="_scandata@0")]
        public static extern int ScanData();
        
        [DllImport("radio.dll", EntryPoint="_selectstation@4")]
        public static extern bool SelectStation(short station);
        
        [DllImport("radio.dll", EntryPoint="_seteffect@4")]
        public static extern int SetEffect(int effect);

        /// <summary>
        /// Marshalled in declaration order (the default sequential layout), so field order and
        /// sizes must match what _getradio writes, and reordering or retyping one field would shift
        /// every later one.
        /// </summary>
        public struct RadioCtr
        {
            public byte status;		// SEEK, AHEAD, BACK, FWD, RWD
            public byte CurrentBand;	// FM1, FM2, FM3, AM1, AM2
            /// <summary>
            /// For example, a value of 9850 in 10 kHz steps is 98.50 MHz.
            /// </summary>
            public short Freq;		// 10 kHz
            public byte Smeter;		// valid when status=SEEK, 0..25
            public byte isopen1;
            public byte save;
            public byte reserve;
        }
        
        public BRISARIARadio() { }
        
        #region ICFRadio Members
        /// <summary>
        /// device name visible at settings lists
        /// </summary>
        public string RadioDevice
        {
            get { return "BRISARIA DIN-PC"; }
        }

        public bool InitializeRadio()
        {
            // If Find fails, this returns false without opening the radio or setting the volume.
            if (Find())
            {
                bool open = OpenRadio();
                Debug.WriteLine("OpenRadio: " + open);
                // unusual first volume
                SetVolume(100);
                // The result reflects only OpenRadio, and the SetVolume result is not checked.
                return open;
            }
            else
                return false;
        }

        public void ShutdownRadio()
        {
            bool closed = CloseRadio();
            Debug.WriteLine("CloseRadio: " + closed);
        }

        public void Mute()
        {
            bool closed = CloseRadio();
            Debug.WriteLine("MuteRadio: " + closed); // quite incomplete
        }

        public void UnMute()
        {
            // Only the OpenSY result is logged; the OpenRadio result is not kept.
            OpenRadio();
            bool open = OpenSY();
            Debug.WriteLine("UnmuteRadio: " + open);
        }
        

        /// <summary>
        /// Standby is a full shutdown, so the later resume has to open the device again.
        /// </summary>
        public void StandbyRadio(int currentFreq)
        {
            ShutdownRadio();
        }

        public bool ResumeRadio(int currentFreq)
        {
            // Resume repeats the whole startup, including the Find check and the volume reset to
            // 100.
            return InitializeRadio();
        }

        /// <summary>
        /// The caller passes 10 kHz units, and the cast to short keeps only the low 16 bits of
        /// larger values.
        /// </summary>
        public int TuneFreq(int freq)
        {
            //	frequency = station * 10 kHz
            bool freqSet = SetFrequency((short)freq);
            Debug.WriteLine("SetFrequency: " + freqSet);

            // Returns the frequency the device reports after tuning, or 0 when SetFrequency fails,
            // so 0 stands for both a failed set and a failed read.
            return (freqSet? GetStation() : 0);
        }

        public int SeekFreq(RADIO_DIRECTION searchDirection, int currentFreq)
        {
            // Any direction other than RADIO_TUNE_UP seeks backward.
            if (searchDirection == RADIO_DIRECTION.RADIO_TUNE_UP)	// ahead
                AheadSeek();
            else							// back
                BackSeek();
            // The seek's own return value is not checked, and the result is whatever frequency
            // GetRadio reports afterwards.
            return GetStation();
        }

        public bool SetTuneBand(RADIO_TUNE_BAND band)
        {
            // AmFmSwitch takes no target, so the current band value decides how many times it is
            // called.
            int currentBand = GetBand();
            Debug.WriteLine("Band(1): " + currentBand);

            // An FM request with band 3 makes one switch call, and an FM request with any other
            // band makes none.
            if (band == RADIO_TUNE_BAND.RADIO_FM && currentBand == 3)		// switch..
            {
                bool amfm = AmFmSwitch();
                Debug.WriteLine("AmFmSwitch: " + amfm);
            }
            // AM1 and AM2 take the same path: band 0 gets two switch calls 500 ms apart, and any
            // other value except 3 gets one. Since GetBand returns 0 on a failed read, a failed
            // read also gets two calls.
            if ((band == RADIO_TUNE_BAND.RADIO_AM1 || band == RADIO_TUNE_BAND.RADIO_AM2)
                && currentBand != 3)						// switch..
            {
                if (currentBand == 0)
                {
                    Debug.WriteLine("switch twice to AM");
                    AmFmSwitch();
                    Thread.Sleep(500);
                }
                bool amfm = AmFmSwitch();
                Debug.WriteLine("AmFmSwitch: " + amfm);
            }

            Debug.WriteLine("Band(2): " + GetBand());
            // Returns true whatever the switch calls reported.
            return true;
        }

        /// <summary>
        /// Returns Freq in 10 kHz units, or 0 when GetRadio fails.
        /// </summary>
        public int GetStation()
        {
            RadioCtr result = new RadioCtr();
            if (GetRadio(ref result))
            {
                return result.Freq;
            }
            return 0;
        }
        
        /// <summary>
        /// Makes the same device read as GetStation but returns the CurrentBand byte widened to
        /// int, or 0 on failure.
        /// </summary>
        private static int GetBand()
        {
            RadioCtr result = new RadioCtr();
            if (GetRadio(ref result))
            {
                return result.CurrentBand;
            }
            return 0;
        }

        public string GetRDSInformation()
        {
            // A null result means no RDS text is offered.
            return null;
        }

        /// <summary>
        /// Reports to the host that stereo lock is not supported, and StereoLock below matches this
        /// by always returning false.
        /// </summary>
        public bool StereoLockSupport()
        {
            return false;
        }

        public bool StereoLock()
        {
            return false;
        }
        #endregion
    }
}

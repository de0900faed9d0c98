/*
 * Checks the tuner plug-in only through the ICFRadio interface, as a host would see it. The
 * constructor finds the exported ICFRadio type by reflection, creates it and opens the tuner;
 * xUnit does this again for each test. Band reads the band back through the static GetRadio call
 * instead of the interface. Each test then asserts on the values the plug-in returns.
 */
using System;
using System.Linq;
using centrafuse.Plugins;
using SYROREX;
using Xunit;

/// <summary>
/// Drives the plug-in through ICFRadio on the stand-in tuner, as the host does. The tuner's state
/// is one per process, so every test opens it first and all stay in this class.
/// </summary>
public class RadioTests
{
    private readonly ICFRadio radio;

    public RadioTests()
    {
        // Single throws unless exactly one exported type implements ICFRadio, so a second
        // implementation makes every test fail here.
        Type type = typeof(BRISARIARadio).Assembly.GetExportedTypes().Single(t => typeof(ICFRadio).IsAssignableFrom(t));
        radio = (ICFRadio)Activator.CreateInstance(type);
        Assert.True(radio.InitializeRadio());
    }

    private static int Band()
    {
        BRISARIARadio.RadioCtr state = new BRISARIARadio.RadioCtr();
        // GetRadio fills state through ref, and its result must be true before CurrentBand is
        // read.
        Assert.True(BRISARIARadio.GetRadio(ref state));
        return state.CurrentBand;
    }

    [Fact]
    public void IsListedByDeviceName()
    {
        Assert.Equal("BRISARIA DIN-PC", radio.RadioDevice);
    }

    [Fact]
    public void InitializeFailsWithNoTuner()
    {
        Environment.SetEnvironmentVariable("RADIO_UNPLUGGED", "1");
        try
        {
            Assert.False(radio.InitializeRadio());
        }
        finally
        {
            // Clearing the variable in finally lets the tests that run after this one, in the same
            // process, still find the tuner.
            Environment.SetEnvironmentVariable("RADIO_UNPLUGGED", null);
        }
    }

    [Fact]
    public void TuneReportsTheFrequencySetAndZeroOnAClosedTuner()
    {
        Assert.Equal(9810, radio.TuneFreq(9810));
        radio.ShutdownRadio();
        Assert.Equal(0, radio.TuneFreq(9900));
    }

    [Fact]
    public void SeekMovesOneChannelUpAndDown()
    {
        radio.SetTuneBand(RADIO_TUNE_BAND.RADIO_FM);
        radio.TuneFreq(9810);
        // From 9810, one seek up is expected to land on 9820 and one seek down to return to 9810,
        // a step of 10.
        Assert.Equal(9820, radio.SeekFreq(RADIO_DIRECTION.RADIO_TUNE_UP, 9810));
        Assert.Equal(9810, radio.SeekFreq(RADIO_DIRECTION.RADIO_TUNE_DOWN, 9820));
    }

    [Fact]
    public void BandSwitchesToAmStaysThereAndBackToFm()
    {
        Assert.True(radio.SetTuneBand(RADIO_TUNE_BAND.RADIO_AM1));
        Assert.Equal(3, Band());
        radio.SetTuneBand(RADIO_TUNE_BAND.RADIO_AM1);
        Assert.Equal(3, Band());
        radio.SetTuneBand(RADIO_TUNE_BAND.RADIO_FM);
        Assert.Equal(1, Band());
    }

    [Fact]
    public void MuteSilencesAndUnMuteRestoresTheStation()
    {
        radio.TuneFreq(9810);
        radio.Mute();
        // While muted, GetStation is expected to report 0 instead of the tuned 9810.
        Assert.Equal(0, radio.GetStation());
        radio.UnMute();
        Assert.Equal(9810, radio.GetStation());
    }

    [Fact]
    public void StandbyClosesAndResumeReopensOnTheSameStation()
    {
        radio.TuneFreq(9820);
        radio.StandbyRadio(9820);
        Assert.Equal(0, radio.GetStation());
        Assert.True(radio.ResumeRadio(9820));
        Assert.Equal(9820, radio.GetStation());
    }

    [Fact]
    public void ShutdownClosesTheTuner()
    {
        radio.ShutdownRadio();
        Assert.Equal(0, radio.GetStation());
    }
}

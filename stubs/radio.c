/* Stand-in for the tuner's driver radio.dll: one tuner's state, no hardware.
 * BRISARIARadio.dll.config maps the driver's decorated entry points to these names. */
#include <stdlib.h>

struct radioctr {	/* laid out as BRISARIARadio.RadioCtr */
	unsigned char status, CurrentBand;
	short Freq;
	unsigned char Smeter, isopen1, save, reserve;
};

static struct radioctr tuner;

/* a tuner is attached unless RADIO_UNPLUGGED is set */
int find(void) { return getenv("RADIO_UNPLUGGED") == NULL; }

/* frequency and band stay across a close */
int OpenRadio(void) { tuner.isopen1 = 1; return 1; }
int CloseRadio(void) { tuner.isopen1 = 0; return 1; }

int SetVolume(unsigned char volume) { return tuner.isopen1; }
int OpenSY(void) { return tuner.isopen1; }

int SetFreq(short frequency)
{
	if (tuner.isopen1)
		tuner.Freq = frequency;
	return tuner.isopen1;
}

/* one channel: 10 on FM, 1 on AM (band code 3) */
static int step(int direction)
{
	if (tuner.isopen1)
		tuner.Freq += direction * (tuner.CurrentBand == 3 ? 1 : 10);
	return tuner.isopen1;
}

int AheadSeek(void) { return step(1); }
int BackSeek(void) { return step(-1); }

/* band code 0 until the first switch, then 1 (FM) and 3 (AM) in turn */
int AM_FM(void)
{
	if (tuner.isopen1)
		tuner.CurrentBand = tuner.CurrentBand == 1 ? 3 : 1;
	return tuner.isopen1;
}

int getradio(struct radioctr *radio)
{
	if (tuner.isopen1)
		*radio = tuner;
	return tuner.isopen1;
}

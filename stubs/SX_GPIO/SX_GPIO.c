/*
 * Stand-in for the GPIO card driver SX_GPIO.dll (built as libSX_GPIO.so).
 * It is not the driver: it imitates the card as seen by clsHardware
 * (shift register, latches, FIFO) and returns the samples of the file named
 * by SX_GPIO_WAVEFORM, or 255 for every sample when there is none.
 * A triggered start (Arm) waits for its trigger while SX_GPIO_WAVEFORM names a
 * file that does not exist yet; the trigger comes when the file appears.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <ctype.h>
#include <unistd.h>

static uint8_t s_bytDir[2];
static uint8_t s_bytLast;           /* last byte written to port 1 */
static uint32_t s_uShift;           /* serial shift register */
static uint32_t s_uCtrl;            /* latched 24-bit control register */
static uint8_t s_bytGain;           /* latched gain byte (kept, not used) */
static int s_bFilled;
static int s_bArmed;             /* triggered start waiting for its trigger */
static unsigned long s_ulK;         /* read counter */
static unsigned s_uWord = 255;      /* current 9-bit output word */
static int *s_piWave;
static size_t s_nWave;

static void vLoad_waveform(void)
{
    const char *strFile = getenv("SX_GPIO_WAVEFORM");
    char strLine[256];
    size_t nCap = 0;
    FILE *f;

    s_nWave = 0;
    if (strFile == NULL || (f = fopen(strFile, "r")) == NULL)
        return;
    while (fgets(strLine, sizeof(strLine), f) != NULL)
    {
        char *pEnd;
        long lVal = strtol(strLine, &pEnd, 10);

        if (pEnd == strLine)
            continue;
        while (isspace((unsigned char)*pEnd))
            pEnd++;
        if (*pEnd != '\0')
            continue;
        if (lVal < 0)
            lVal = 0;
        if (lVal > 511)
            lVal = 511;
        if (s_nWave == nCap)
        {
            nCap = nCap ? nCap * 2 : 1024;
            s_piWave = realloc(s_piWave, nCap * sizeof(int));
        }
        s_piWave[s_nWave++] = (int)lVal;
    }
    fclose(f);
}

/* The trigger: no waveform named, or the named file exists. */
static int bTrigger_ready(void)
{
    const char *strFile = getenv("SX_GPIO_WAVEFORM");

    return strFile == NULL || access(strFile, F_OK) == 0;
}

static void vFill(void)
{
    vLoad_waveform();
    s_bFilled = 1;
    s_bArmed = 0;
    s_ulK = 0;
}

void SetPortDir(int32_t nPort, uint8_t dbDir)
{
    if (nPort == 0 || nPort == 1)
        s_bytDir[nPort] = dbDir;
}

uint8_t GetPortDir(int32_t nPort)
{
    if (nPort == 0 || nPort == 1)
        return s_bytDir[nPort];
    return 0;
}

void WritePort(int32_t nPort, uint8_t dbValue)
{
    uint8_t bytRise;

    if (nPort != 1)
        return;
    bytRise = dbValue & ~s_bytLast;
    s_bytLast = dbValue;

    if (bytRise & 0x10)
        s_uShift = (s_uShift << 1) | ((dbValue & 0x20) ? 1 : 0);

    if (bytRise & 0x40)
    {
        s_uCtrl = s_uShift & 0xFFFFFF;
        if ((s_uCtrl & (1u << 11)) == 0)
        {
            s_bFilled = 0;
            s_bArmed = 0;
            s_ulK = 0;
            s_uWord = 255;
        }
        else if (!s_bFilled && (s_uCtrl & (1u << 9)) == 0 &&
                 (s_uCtrl & ((1u << 16) | (1u << 17))) != 0)
        {
            if ((s_uCtrl & (1u << 17)) != 0 && !bTrigger_ready())
                s_bArmed = 1;
            else
                vFill();
        }
    }

    if (bytRise & 0x80)
        s_bytGain = (uint8_t)s_uShift;

    if ((bytRise & 0x08) && s_bFilled && (s_uCtrl & (1u << 10)) == 0)
    {
        if (s_ulK < 2 || s_nWave == 0)
            s_uWord = 255;
        else
            s_uWord = (unsigned)s_piWave[(s_ulK - 2) % s_nWave];
        s_ulK++;
    }
}

uint8_t ReadPort(int32_t nPort)
{
    if (nPort == 0)
        return (uint8_t)(s_uWord & 0xFF);
    if (nPort == 1 && s_bArmed && bTrigger_ready())
        vFill();
    if (nPort == 1)
        return (uint8_t)((s_bytLast & 0xF8) | ((s_uWord >> 8) & 1) |
                         (s_bFilled ? 0x02 : 0x04));
    return 0;
}

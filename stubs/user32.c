/*
 * Stand-in for the display calls of user32.dll (EnumDisplaySettings and ChangeDisplaySettings),
 * which only Windows has. Built into libuser32.so, which Mono loads from beside the assembly
 * that calls it. It serves the "display <bits per pixel> <refresh Hz>" lines of the machine file
 * that the environment variable SPM_MACHINE names; the first of them is the current mode.
 * Under Mono the DEVMODE structure arrives marshalled as ANSI: 156 bytes, dmBitsPerPel at
 * offset 104 and dmDisplayFrequency at offset 120.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define DM_BITSPERPEL_OFFSET 104
#define DM_DISPLAYFREQUENCY_OFFSET 120
#define ENUM_CURRENT_SETTINGS (-1)
#define DISP_CHANGE_SUCCESSFUL 0
#define DISP_CHANGE_BADMODE (-2)
#define MAX_LINES 1024
#define LINE_LENGTH 512

static char m_Lines[MAX_LINES][LINE_LENGTH];

/* Reads the machine file into m_Lines; returns the line count, 0 when there is no file. */
static int ReadMachine(void)
{
    const char *path = getenv("SPM_MACHINE");
    FILE *file = (path != NULL) ? fopen(path, "r") : NULL;
    int count = 0;
    if (file != NULL)
    {
        while (count < MAX_LINES && fgets(m_Lines[count], LINE_LENGTH, file) != NULL)
        {
            count++;
        }
        fclose(file);
    }
    return count;
}

/* Gives the line index of the n-th display line (n = 0 is the current mode), or -1. */
static int FindDisplay(int count, int n, int *bits, int *frequency)
{
    int i;
    for (i = 0; i < count; i++)
    {
        if (sscanf(m_Lines[i], " display %d %d", bits, frequency) == 2 && n-- == 0)
        {
            return i;
        }
    }
    return -1;
}

int EnumDisplaySettings(int deviceName, int modeNum, unsigned char *devMode)
{
    int bits = 0;
    int frequency = 0;
    int n = (modeNum == ENUM_CURRENT_SETTINGS) ? 0 : modeNum;
    if (n < 0 || FindDisplay(ReadMachine(), n, &bits, &frequency) < 0)
    {
        return 0;
    }
    memcpy(devMode + DM_BITSPERPEL_OFFSET, &bits, sizeof(int));
    memcpy(devMode + DM_DISPLAYFREQUENCY_OFFSET, &frequency, sizeof(int));
    return 1;
}

/* A listed mode becomes current: its line and the current mode's line change places. */
int ChangeDisplaySettings(unsigned char *devMode, int flags)
{
    int count = ReadMachine();
    int wantBits = 0;
    int wantFrequency = 0;
    int bits = 0;
    int frequency = 0;
    int current = FindDisplay(count, 0, &bits, &frequency);
    int found = -1;
    int i = 0;
    char swap[LINE_LENGTH];
    FILE *file = NULL;

    memcpy(&wantBits, devMode + DM_BITSPERPEL_OFFSET, sizeof(int));
    memcpy(&wantFrequency, devMode + DM_DISPLAYFREQUENCY_OFFSET, sizeof(int));
    for (i = 0; found < 0 && i < count; i++)
    {
        if (sscanf(m_Lines[i], " display %d %d", &bits, &frequency) == 2
            && bits == wantBits && frequency == wantFrequency)
        {
            found = i;
        }
    }
    if (found < 0 || (file = fopen(getenv("SPM_MACHINE"), "w")) == NULL)
    {
        return DISP_CHANGE_BADMODE;
    }
    if (found != current)
    {
        memcpy(swap, m_Lines[current], LINE_LENGTH);
        memcpy(m_Lines[current], m_Lines[found], LINE_LENGTH);
        memcpy(m_Lines[found], swap, LINE_LENGTH);
    }
    for (i = 0; i < count; i++)
    {
        fputs(m_Lines[i], file);
    }
    fclose(file);
    return DISP_CHANGE_SUCCESSFUL;
}

/*
 * Stand-in for the Windows CE system library coredll.dll (built as
 * libcoredll.so). It is not coredll: it provides only GetLocalTime,
 * SetLocalTime (kept as an offset inside the process, the host clock is
 * never changed) and GetDiskFreeSpaceEx (statvfs of the path taken from /).
 */
#define _GNU_SOURCE
#include <stdint.h>
#include <time.h>
#include <sys/statvfs.h>

typedef struct
{
    uint16_t wYear;
    uint16_t wMonth;
    uint16_t wDayOfWeek;
    uint16_t wDay;
    uint16_t wHour;
    uint16_t wMinute;
    uint16_t wSecond;
    uint16_t wMilliseconds;
} SYSTEMTIME;

static int64_t s_lOffsetMs;     /* set time minus host local time */

/* Host local wall-clock time in ms, counted as if local time were UTC. */
static int64_t lLocal_now_ms(void)
{
    struct timespec ts;
    struct tm tm;

    clock_gettime(CLOCK_REALTIME, &ts);
    localtime_r(&ts.tv_sec, &tm);
    return (int64_t)timegm(&tm) * 1000 + ts.tv_nsec / 1000000;
}

void GetLocalTime(SYSTEMTIME *lpSystemTime)
{
    int64_t lMs = lLocal_now_ms() + s_lOffsetMs;
    time_t t = (time_t)(lMs / 1000);
    struct tm tm;

    gmtime_r(&t, &tm);
    lpSystemTime->wYear = (uint16_t)(tm.tm_year + 1900);
    lpSystemTime->wMonth = (uint16_t)(tm.tm_mon + 1);
    lpSystemTime->wDayOfWeek = (uint16_t)tm.tm_wday;
    lpSystemTime->wDay = (uint16_t)tm.tm_mday;
    lpSystemTime->wHour = (uint16_t)tm.tm_hour;
    lpSystemTime->wMinute = (uint16_t)tm.tm_min;
    lpSystemTime->wSecond = (uint16_t)tm.tm_sec;
    lpSystemTime->wMilliseconds = (uint16_t)(lMs % 1000);
}

uint32_t SetLocalTime(const SYSTEMTIME *lpSystemTime)
{
    static const int c_aiDays[12] = {31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31};
    int iYear = lpSystemTime->wYear;
    int iMonth = lpSystemTime->wMonth;
    int iDays;
    struct tm tm = {0};

    if (iMonth < 1 || iMonth > 12)
        return 0;
    iDays = c_aiDays[iMonth - 1];
    if (iMonth == 2 && ((iYear % 4 == 0 && iYear % 100 != 0) || iYear % 400 == 0))
        iDays = 29;
    if (lpSystemTime->wDay < 1 || lpSystemTime->wDay > iDays ||
        lpSystemTime->wHour > 23 || lpSystemTime->wMinute > 59 || lpSystemTime->wSecond > 59)
        return 0;

    tm.tm_year = iYear - 1900;
    tm.tm_mon = iMonth - 1;
    tm.tm_mday = lpSystemTime->wDay;
    tm.tm_hour = lpSystemTime->wHour;
    tm.tm_min = lpSystemTime->wMinute;
    tm.tm_sec = lpSystemTime->wSecond;
    s_lOffsetMs = (int64_t)timegm(&tm) * 1000 + lpSystemTime->wMilliseconds - lLocal_now_ms();
    return 1;
}

int32_t GetDiskFreeSpaceEx(const char *lpDirectoryName, int64_t *lpFreeBytesAvailable,
                           int64_t *lpTotalNumberOfBytes, int64_t *lpTotalNumberOfFreeBytes)
{
    char strPath[4096];
    size_t i = 0;
    struct statvfs st;

    strPath[i++] = '/';
    while (*lpDirectoryName == '\\' || *lpDirectoryName == '/')
        lpDirectoryName++;
    for (; *lpDirectoryName != '\0' && i < sizeof(strPath) - 1; lpDirectoryName++)
        strPath[i++] = (*lpDirectoryName == '\\') ? '/' : *lpDirectoryName;
    strPath[i] = '\0';

    if (statvfs(strPath, &st) != 0)
        return 0;
    *lpFreeBytesAvailable = (int64_t)st.f_bavail * st.f_frsize;
    *lpTotalNumberOfBytes = (int64_t)st.f_blocks * st.f_frsize;
    *lpTotalNumberOfFreeBytes = (int64_t)st.f_bfree * st.f_frsize;
    return 1;
}

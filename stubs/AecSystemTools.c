/* Stand-in for the host's help function doWBHelp in AecSystemTools.dll (part of the CAD host, not
 * shipped here). Mono loads it as libAecSystemTools.so beside the UI assembly. It reports the
 * requested help file and topic: one line "file|topic" appended to the file named by
 * AEC_HELP_LOG, or written to standard error. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>

static void put_utf16(FILE *out, const uint16_t *text)
{
    for (; text != NULL && *text != 0; ++text) {
        uint32_t c = *text;
        if (c >= 0xD800 && c < 0xDC00 && text[1] >= 0xDC00 && text[1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (*++text - 0xDC00);
        if (c < 0x80) fputc((int)c, out);
        else if (c < 0x800) { fputc(0xC0 | (c >> 6), out); fputc(0x80 | (c & 0x3F), out); }
        else if (c < 0x10000) { fputc(0xE0 | (c >> 12), out); fputc(0x80 | ((c >> 6) & 0x3F), out); fputc(0x80 | (c & 0x3F), out); }
        else { fputc(0xF0 | (c >> 18), out); fputc(0x80 | ((c >> 12) & 0x3F), out); fputc(0x80 | ((c >> 6) & 0x3F), out); fputc(0x80 | (c & 0x3F), out); }
    }
}

int doWBHelp(const uint16_t *file, const uint16_t *topic)
{
    const char *log = getenv("AEC_HELP_LOG");
    FILE *out = log != NULL ? fopen(log, "a") : stderr;
    if (out == NULL)
        return 0;
    put_utf16(out, file);
    fputc('|', out);
    put_utf16(out, topic);
    fputc('\n', out);
    if (out != stderr)
        fclose(out);
    return 1;
}

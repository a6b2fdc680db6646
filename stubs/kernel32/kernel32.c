/*
 * Stand-in for the two Win32 profile calls that IniHelper makes through DllImport("kernel32"),
 * built as libkernel32.so beside the executable. Section and key names match without regard to
 * case, and backslashes in the file name are folder separators.
 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define MAX_LINES 4096
#define MAX_LINE 4096

typedef struct
{
    char *lines[MAX_LINES];
    int count;
} IniFile;

static void to_unix_path(const char *path, char *out, size_t size)
{
    size_t i;
    for (i = 0; path[i] && i < size - 1; i++)
        out[i] = path[i] == '\\' ? '/' : path[i];
    out[i] = '\0';
}

static char *trim(char *s)
{
    char *end;
    while (isspace((unsigned char)*s))
        s++;
    end = s + strlen(s);
    while (end > s && isspace((unsigned char)end[-1]))
        *--end = '\0';
    return s;
}

/* Reads the file's lines without their line ends; a missing file gives no lines. */
static void load(const char *path, IniFile *ini)
{
    char buf[MAX_LINE];
    FILE *f = fopen(path, "r");
    ini->count = 0;
    if (!f)
        return;
    while (ini->count < MAX_LINES && fgets(buf, sizeof buf, f))
    {
        buf[strcspn(buf, "\r\n")] = '\0';
        ini->lines[ini->count++] = strdup(buf);
    }
    fclose(f);
}

static int save(const char *path, IniFile *ini)
{
    int i;
    FILE *f = fopen(path, "w");
    if (!f)
        return 0;
    for (i = 0; i < ini->count; i++)
        fprintf(f, "%s\n", ini->lines[i]);
    return fclose(f) == 0;
}

static void release(IniFile *ini)
{
    int i;
    for (i = 0; i < ini->count; i++)
        free(ini->lines[i]);
    ini->count = 0;
}

/* When the line is "[name]", copies the trimmed name into out and returns 1. */
static int section_name(const char *line, char *out)
{
    char buf[MAX_LINE];
    char *s, *end;
    strcpy(buf, line);
    s = trim(buf);
    if (*s != '[' || !(end = strchr(s, ']')))
        return 0;
    *end = '\0';
    strcpy(out, trim(s + 1));
    return 1;
}

/* When the line is "key=value" with the given key, returns the start of its value. */
static const char *key_value(const char *line, const char *key)
{
    char buf[MAX_LINE];
    const char *eq = strchr(line, '=');
    if (!eq || eq - line >= MAX_LINE)
        return NULL;
    memcpy(buf, line, eq - line);
    buf[eq - line] = '\0';
    return strcasecmp(trim(buf), key) == 0 ? eq + 1 : NULL;
}

/* Finds the section's header line and the line after its last line; returns 0 when absent. */
static int find_section(IniFile *ini, const char *section, int *start, int *end)
{
    char name[MAX_LINE];
    int i;
    *start = -1;
    for (i = 0; i < ini->count; i++)
    {
        if (section_name(ini->lines[i], name))
        {
            if (*start >= 0)
                break;
            if (strcasecmp(name, section) == 0)
                *start = i;
        }
    }
    *end = i;
    return *start >= 0;
}

static int find_key(IniFile *ini, int start, int end, const char *key)
{
    int i;
    for (i = start + 1; i < end; i++)
        if (key_value(ini->lines[i], key))
            return i;
    return -1;
}

static void remove_lines(IniFile *ini, int from, int to)
{
    int i;
    for (i = from; i < to; i++)
        free(ini->lines[i]);
    memmove(&ini->lines[from], &ini->lines[to], (ini->count - to) * sizeof(char *));
    ini->count -= to - from;
}

static int insert_line(IniFile *ini, int at, const char *text)
{
    if (ini->count >= MAX_LINES)
        return 0;
    memmove(&ini->lines[at + 1], &ini->lines[at], (ini->count - at) * sizeof(char *));
    ini->lines[at] = strdup(text);
    ini->count++;
    return 1;
}

/* Copies the key's value, or the default when the file, section or key is missing, cut to size. */
int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *returned, int size, const char *fileName)
{
    char path[MAX_LINE], value[MAX_LINE];
    IniFile ini;
    int start, end, line;
    if (!returned || size <= 0)
        return 0;
    strncpy(value, def ? def : "", sizeof value - 1);
    value[sizeof value - 1] = '\0';
    if (section && key && fileName)
    {
        to_unix_path(fileName, path, sizeof path);
        load(path, &ini);
        if (find_section(&ini, section, &start, &end) && (line = find_key(&ini, start, end, key)) >= 0)
        {
            strncpy(value, key_value(ini.lines[line], key), sizeof value - 1);
            strcpy(value, trim(value));
        }
        release(&ini);
    }
    strncpy(returned, value, size - 1);
    returned[size - 1] = '\0';
    return (int)strlen(returned);
}

/*
 * Sets the key's value, creating the file, section or key as needed. A null key deletes the
 * section and a null value deletes the key. Returns nonzero on success.
 */
int WritePrivateProfileString(const char *section, const char *key, const char *value,
                              const char *fileName)
{
    char path[MAX_LINE], line[MAX_LINE];
    IniFile ini;
    int start, end, at, ok = 1;
    if (!section || !fileName)
        return 0;
    to_unix_path(fileName, path, sizeof path);
    load(path, &ini);
    if (!find_section(&ini, section, &start, &end))
    {
        if (!key || !value)
        {
            release(&ini);
            return 1;
        }
        snprintf(line, sizeof line, "[%s]", section);
        ok = insert_line(&ini, ini.count, line);
        start = ini.count - 1;
        end = ini.count;
    }
    if (!key)
        remove_lines(&ini, start, end);
    else if ((at = find_key(&ini, start, end, key)) >= 0)
    {
        if (value)
        {
            snprintf(line, sizeof line, "%s=%s", key, value);
            free(ini.lines[at]);
            ini.lines[at] = strdup(line);
        }
        else
            remove_lines(&ini, at, at + 1);
    }
    else if (value)
    {
        /* A new key goes after the section's last non-blank line. */
        while (end > start + 1 && trim(strcpy(line, ini.lines[end - 1]))[0] == '\0')
            end--;
        snprintf(line, sizeof line, "%s=%s", key, value);
        ok = ok && insert_line(&ini, end, line);
    }
    ok = ok && save(path, &ini);
    release(&ini);
    return ok;
}

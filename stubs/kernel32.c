/* Stand-in for Windows' kernel32 profile calls (GetPrivateProfileString, WritePrivateProfileString)
 * so that funkce runs under Mono; glib's GKeyFile does the INI work. Strings arrive as UTF-16. */
#include <glib.h>
#include <string.h>

static char *utf8(const gunichar2 *text)
{
    return text ? g_utf16_to_utf8(text, -1, NULL, NULL, NULL) : NULL;
}

static GKeyFile *load(const gunichar2 *path, char **file, gboolean *ok)
{
    GKeyFile *kf = g_key_file_new();
    GError *err = NULL;
    *file = utf8(path);
    *ok = g_key_file_load_from_file(kf, *file, G_KEY_FILE_KEEP_COMMENTS | G_KEY_FILE_KEEP_TRANSLATIONS, &err)
        || g_error_matches(err, G_FILE_ERROR, G_FILE_ERROR_NOENT);
    g_clear_error(&err);
    return kf;
}

int GetPrivateProfileString(const gunichar2 *section, const gunichar2 *key, const gunichar2 *def,
    gunichar2 *buffer, int size, const gunichar2 *path)
{
    char *file, *s = utf8(section), *k = utf8(key);
    gboolean ok;
    GKeyFile *kf = load(path, &file, &ok);
    char *value = g_key_file_get_value(kf, s, k, NULL);
    glong n = 0;
    gunichar2 *text = value ? g_utf8_to_utf16(value, -1, NULL, &n, NULL) : NULL;
    const gunichar2 *from = text ? text : def;
    if (!text)
        while (from[n])
            n++;
    if (n > size - 1)
        n = size - 1;
    memcpy(buffer, from, n * sizeof(gunichar2));
    buffer[n] = 0;
    g_free(text);
    g_free(value);
    g_free(s);
    g_free(k);
    g_free(file);
    g_key_file_free(kf);
    return n;
}

long WritePrivateProfileString(const gunichar2 *section, const gunichar2 *key, const gunichar2 *value,
    const gunichar2 *path)
{
    char *file, *s = utf8(section), *k = utf8(key), *v = utf8(value);
    gboolean ok;
    GKeyFile *kf = load(path, &file, &ok);
    if (ok)
    {
        if (!k)
            g_key_file_remove_group(kf, s, NULL);
        else if (!v)
            g_key_file_remove_key(kf, s, k, NULL);
        else
            g_key_file_set_value(kf, s, k, v);
        ok = g_key_file_save_to_file(kf, file, NULL);
    }
    g_free(s);
    g_free(k);
    g_free(v);
    g_free(file);
    g_key_file_free(kf);
    return ok;
}

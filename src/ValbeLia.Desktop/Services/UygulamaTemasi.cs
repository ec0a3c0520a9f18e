/*
 * Lists the four theme choices. Sistem is 0, so it is the default value.
 */
namespace ValbeLia.Desktop.Services;

public enum UygulamaTemasi
{
    Sistem, Acik, Koyu, Gri
}

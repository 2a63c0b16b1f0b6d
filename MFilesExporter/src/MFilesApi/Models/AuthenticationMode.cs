/*
 * Three authentication choices: the current Windows account, a custom Windows account, or an
 * M-Files account.
 */
namespace MFilesApi.Models
{
    public enum AuthenticationMode
    {
        CurrentWindowsAccount,
        CustomWindowsAccount,
        MFilesAccount
    }
}

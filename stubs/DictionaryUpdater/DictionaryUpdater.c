/*
 * Stand-in for DictionaryUpdater.dll, the product's native library that updates the
 * dictionary files through a database engine that is not to be had here.
 * PatchEngine calls UpdateDictionaryFiles() through DllImport; any non-zero result is success.
 * Built with gcc into a shared object named DictionaryUpdater.dll (see the 002 project).
 */
short UpdateDictionaryFiles(void)
{
    return 1;
}

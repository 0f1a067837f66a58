namespace HT_CheckProcess.lib
{
    public delegate void ScanEventHandler(string result);
}

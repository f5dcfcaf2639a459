namespace TestUSBConnnect
{
    /// <summary>
    /// 打印机机型；X301写序列号时补足12位
    /// </summary>
    public enum projectType
    {
        X301,
        Other
    }
}

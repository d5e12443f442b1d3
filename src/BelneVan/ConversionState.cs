namespace BelneVan
{
    public enum ConversionState { None, Ready, Started, Stopped }
}

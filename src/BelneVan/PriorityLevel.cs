namespace BelneVan
{
    public enum PriorityLevel { RealTime2, High2, AboveNormal2, Normal2, BelowNormal2, Idle2 }
}

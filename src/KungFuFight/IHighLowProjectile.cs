namespace KungFuFight
{
    public interface IHighLowProjectile
    {
        // Gets and sets whether the object is a high or low projectile
        //  (true = high)
        bool High { get; set; }
    }
}

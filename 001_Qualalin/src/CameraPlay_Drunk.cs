public class CameraPlay_Drunk : CameraPlay_EffectBase
{
    // Same order as CameraPlay.Drunk_Preset, which Drunk_ON casts by value.
    public enum Drunk_Preset
    {
        Default, Drunk_A_Lot, Drunk_Vodka, Drunk_Poison, Drunk_Yellow, Drunk_Dark, Drunk_Cold, Drunk_Burn,
        Drunk_Blood, Drunk_To_Much, Drunk_Min, Drunk_Low, Drunk_Mid, Drunk_Std, Drunk_Hig
    }

    public Drunk_Preset Preset;
    protected override System.Action ClearSwitch => () => CameraPlay.Drunk_Switch = false;
}

/// <summary>
/// 加密存放的整数，防内存修改；与 int 互相转换
/// </summary>
public struct HideValue
{
    /// <summary>
    /// The field stores value XOR Mask, and reading XORs again, so 100 comes back as (100 ^ Mask) ^
    /// Mask = 100. A default struct, with m_Value 0, reads back as Mask.
    /// </summary>
    private const int Mask = 0x5A3C96E1;

    private int m_Value;

    public HideValue(int value)
    {
        m_Value = value ^ Mask;
    }

    private int Value
    {
        get { return m_Value ^ Mask; }
    }

    public static implicit operator HideValue(int value)
    {
        return new HideValue(value);
    }

    /// <summary>表（JSON）中的整数读作 long</summary>
    public static implicit operator HideValue(long value)
    {
        // In the default unchecked context the cast keeps the low 32 bits, so a larger long wraps
        // instead of throwing.
        return new HideValue((int)value);
    }

    public static implicit operator int(HideValue value)
    {
        return value.Value;
    }

    public override string ToString()
    {
        return Value.ToString();
    }
}

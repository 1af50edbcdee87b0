/*
 * Wraps one integer that can be added to, overwritten and read, and is written to or read from
 * text as the bare number.
 */
using System.Text;

public class CounterUnit
{
    private int amount = 0;

    public void Update(int updateAmount)
    {
       amount += updateAmount;
    }

    public void Set(int updateAmount)
    {
        amount = updateAmount;
    }

    public int GetAmount()
    {
        return amount;
    }

    public void Serialise(StringBuilder sb)
    {
        sb.Append(amount);
    }
    public void Deserialise(string data)
    {
        amount = SerialisationUtility.DeserialiseInt(data);
    }
}

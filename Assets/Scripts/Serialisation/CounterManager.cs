/*
 * Keeps named integer counters in one dictionary, reachable through a static instance that is set
 * in Awake and cleared in OnDestroy. UpdateCounter and SetCounter create a counter on first use,
 * and reads of unknown names return 0. GetSerialisedString writes the entry count followed by
 * name/value pairs, each token followed by the separator. DeserialiseTokens reads that layout back
 * into the dictionary and logs every counter.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public class CounterManager : SerialisationBehaviour
{
    private Dictionary<string, CounterUnit> counterDict = new Dictionary<string, CounterUnit>();

    public static CounterManager instance { get ; private set; }

    public override bool IsSingleInstance
    {
        get { return true; }
    }

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear()
	{
		counterDict.Clear ();
	}

    /// <summary>
    /// Updates the counter.
    /// </summary>
    /// <param name="counterName">Counter name.</param>
    public void UpdateCounter(string counterName)
    {
        this.UpdateCounter(counterName, 1);
    }

    /// <summary>
    /// Updates the counter.
    /// </summary>
    /// <param name="counterName">Counter name.</param>
    /// <param name="amount">Amount.</param>
    public void UpdateCounter(string counterName, int amount)
    {
        // A missing name starts as a new CounterUnit at 0, so updating an unseen name by 3 leaves
        // it at 3.
        if (!counterDict.ContainsKey(counterName))
        {
            counterDict.Add(counterName, new CounterUnit());
        }

        counterDict[counterName].Update(amount);
    }
    /// <summary>
    /// Sets the counter.
    /// </summary>
    /// <param name="counterName">Counter name.</param>
    /// <param name="amount">Amount.</param>
    public void SetCounter(string counterName, int amount)
    {
        if (!counterDict.ContainsKey(counterName))
        {
            counterDict.Add(counterName, new CounterUnit());
        }

        counterDict[counterName].Set(amount);
    }

    /// <summary>
    /// Gets the counter amount.
    /// </summary>
    /// <returns>The counter amount.</returns>
    /// <param name="counterName">Counter name.</param>
    public int GetCounterAmount(string counterName)
    {
        if (counterDict.ContainsKey(counterName))
        {
            return counterDict[counterName].GetAmount();
        }

        // Unknown names read as 0 without adding an entry.
        return 0;
    }


    public override string GetSerialisedString()
    {
        var sb = new StringBuilder();
        // With separator S and counters a=1 and b=5, the output is 2 S a S 1 S b S 5 S.
        sb.Append(counterDict.Count);
        sb.Append(serialisationSeparator);

        foreach (var k in counterDict)
        {
            sb.Append(k.Key);
            sb.Append(serialisationSeparator);
            k.Value.Serialise(sb);
            sb.Append(serialisationSeparator);
        }

        return sb.ToString();
    }

    protected override void DeserialiseTokens(string[] tokens)
    {

        int tokenIndex = 0;
        int numCounters = SerialisationUtility.DeserialiseInt(tokens[tokenIndex]);
        for (int i = 0; i < numCounters; i++)
        {
            // Token 0 holds the count, so pair i starts at 1 + 2i, with the name first and the
            // value next. For example, i = 1 reads tokens 3 and 4.
            int index = 1 + i * 2;
            string key = tokens[index];
            var counter = new CounterUnit();
            counter.Deserialise(tokens[index + 1]);
            // Entries are added to whatever the dictionary already holds. Add throws if the name
            // is already present, so loading a name that is still in the dictionary fails unless
            // Clear ran first.
            counterDict.Add(key, counter);
        }

        PrintStats();

    }

    public void PrintStats()
    {
        foreach (var kv in counterDict)
        {
            Debug.Log(kv.Key + " = " + kv.Value.GetAmount());
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes up names from a Markov chain over the letters of sample names: each run of order letters
/// leads to the letters that follow it in the samples.
/// </summary>
public class MarkovNameGenerator
{
    // Marks where a sample ends, so a name ends where one did.
    private const char End = '.';

    private readonly Dictionary<string, List<char>> _chain = new Dictionary<string, List<char>>();
    private readonly List<string> _starts = new List<string>();
    private readonly int _order;
    private readonly int _minLength;

    public MarkovNameGenerator(IEnumerable<string> sampleNames, int order, int minLength)
    {
        _order = order;
        _minLength = minLength;

        foreach (string sample in sampleNames)
        {
            string name = sample + End;
            _starts.Add(name.Substring(0, order));
            for (int i = 0; i + order < name.Length; i++)
            {
                string key = name.Substring(i, order);
                if (!_chain.ContainsKey(key))
                {
                    _chain[key] = new List<char>();
                }
                _chain[key].Add(name[i + order]);
            }
        }
    }

    /// <summary>
    /// A new name of at least minLength letters on each read.
    /// </summary>
    public string NextName
    {
        get
        {
            string name;
            do
            {
                name = _starts[Random.Range(0, _starts.Count)];
                while (true)
                {
                    List<char> next = _chain[name.Substring(name.Length - _order)];
                    char letter = next[Random.Range(0, next.Count)];
                    if (letter == End)
                    {
                        break;
                    }
                    name += letter;
                }
            }
            while (name.Length < _minLength);

            return name;
        }
    }
}

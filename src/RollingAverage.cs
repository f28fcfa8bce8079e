/*
 * Keeps each player's ten most recent values in a queue and reports the largest per-player mean,
 * truncated to an int.
 */
using System.Collections.Generic;

/// <summary>
/// Average of the last values reported by each player, starting from an initial value; GetMax gives
/// the slowest player's average.
/// </summary>
public class RollingAverage
{
    private const int WindowSize = 10;

    private Queue<int>[] _values;

    public RollingAverage(int numberOfPlayers, int initialValue)
    {
        _values = new Queue<int>[numberOfPlayers];
        for (int i = 0; i < numberOfPlayers; i++)
        {
            _values[i] = new Queue<int>();
            // Seeding keeps every queue non-empty, so GetMax never divides by zero.
            _values[i].Enqueue(initialValue);
        }
    }

    public void Add(int value, int playerID)
    {
        Queue<int> values = _values[playerID];
        values.Enqueue(value);
        // The seed counts toward the window and drops out once ten more values arrive.
        if (values.Count > WindowSize)
        {
            values.Dequeue();
        }
    }

    public int GetMax()
    {
        // Averages below zero report as zero.
        int max = 0;
        foreach (Queue<int> values in _values)
        {
            int sum = 0;
            foreach (int value in values)
            {
                sum += value;
            }

            // Integer division truncates: 10 and 15 average to 12.
            int average = sum / values.Count;
            if (average > max)
            {
                max = average;
            }
        }
        return max;
    }
}

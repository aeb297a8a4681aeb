/*
 * Keeps a list of high scores sorted from lowest to highest, holding at most five once
 * AddHighScore trims it. The list can be read from, and written back as, a string of values that
 * each end in '/'. HighScore is the last element, which is the best score, or 0 when the list is
 * empty.
 */
using System;
using System.Collections.Generic;
public class HighScores
{
    private List<float> highscores;

    public float HighScore
    {
        get { return highscores.Count > 0 ? highscores[highscores.Count-1] : 0; }
    }

    public List<float> Highscores
    {
        get { return highscores; }
        set { highscores = value; }
    }

    public HighScores()
    {
        highscores = new List<float>();
    }

    public HighScores(string highScoresString)
    {
        highscores = new List<float>();

        // "/"[0] is the '/' character. The empty piece after the trailing '/' is skipped by the
        // length check below, while any non-numeric piece makes Single.Parse throw.
        String[] tempHighScores = highScoresString.Split("/"[0]);

        foreach (String s in tempHighScores)
        {
            if (s != null && s.Length > 0)
            {
                highscores.Add(Single.Parse(s));
            }
        }
        // Sorting here lets HighScore and AddHighScore rely on ascending order for strings that
        // were saved out of order.
        highscores.Sort();
    }

    //Adds a new highscore and returns the place it is reached. First Place = 1, Second Place = 2, Fourth Place = 4
    public int AddHighScore(float value)
    {
        if (!highscores.Contains(value))
        {
            highscores.Add(value);
            highscores.Sort();
            if (highscores.Count > 5)
            {
                highscores.RemoveAt(0);
            }
        }
        // The place counts from the top. Adding 4 to [1,3,5] gives [1,3,4,5], and 4 - 2 = 2nd
        // place. A duplicate is not added again and gets the place of the existing entry. If the
        // new value is the lowest of six and is removed straight away, IndexOf gives -1 and the
        // result is 6.
        return highscores.Count - highscores.IndexOf(value);
    }

    public override string ToString()
    {
        string returnValue = string.Empty;

        foreach (float f in highscores)
        {
            returnValue += f.ToString() + "/";
        }
        return returnValue;
    }
}

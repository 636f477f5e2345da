/*
 * Holds one level's state: availability, completion, stars and a visited flag. The first three can
 * be read from outside but only changed through the Update overloads, each of which sets a leading
 * subset of the fields and leaves the rest unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class Level
{
    bool _available;
    bool _completed;
    int _stars;


    /// <summary>
    /// Not set anywhere in this class.
    /// </summary>
    public List<int> transitions; 
    public bool visited;

    public Level(bool available, bool completed, int stars, bool visited)
    {
        Update(available, completed, stars, visited);
    }

    public bool available
    {
        get
        {
            return _available;
        }
    }

    public bool completed
    {
        get
        {
            return _completed;
        }
    }

    public int stars
    {
        get
        {
            return _stars;
        }
    }

    public void Update(bool available, bool completed, int stars, bool visited)
    {
        _available = available;
        _completed = completed;
        _stars = stars;
        this.visited = visited;
    }

    /// <summary>
    /// Leaves visited unchanged; only the four-argument overload writes it.
    /// </summary>
    public void Update(bool available, bool completed, int stars)
    {
        _available = available;
        _completed = completed;
        _stars = stars;
    }

    public void Update(bool available, bool completed)
    {
        _available = available;
        _completed = completed;
    }

    public void Update(bool available)
    {
        _available = available;
    }
}

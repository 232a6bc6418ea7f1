/*
 * A road segment whose world z is read and set through Pos; x and y stay unchanged.
 */
using UnityEngine;

internal class RoadChunk : ExtMonoBeh
{
    private Transform _self;

    public GameObject[] Nodes = new GameObject[1];

    private void Awake()
    {
        _self = transform;
    }

    public float Pos { 

        get 
        {
            return _self.position.z;
        } 

        set
        {
            var p = _self.position;
            p.z = value;
            _self.position = p;
        }
    }

    /// <summary>
    /// The integer overload of Random.Range excludes its upper bound, so exactly one node ends up
    /// active. An empty array changes nothing.
    /// </summary>
    public void Randomize()
    {
        var id = UnityEngine.Random.Range(0, Nodes.Length);

        for(var i = 0; i < Nodes.Length; i++)
        {
            Nodes[i].SetActive(i == id);
        }
    }
}

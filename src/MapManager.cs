/*
 * A lazily created singleton that holds the current level's grid of cell code strings, loaded as
 * 10 by 15, plus the animated tile objects in animObject. Position queries round world x and z to
 * grid indices. For a lying block (stand 1 along z, stand 2 along x), the cells at Ceil-1 and Ceil
 * are checked. ToggleBridge uses the switch lookup to open or close matching bridges and rewrites
 * their cells' case in the map. Load must run before any grid query, because map stays null until
 * then.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class MapManager
{
	private static MapManager  instance;

	/// <summary>
	/// The grid is indexed as map[x, z] by world coordinates and is null until Load runs.
	/// </summary>
	private string[,] map;

	/// <summary>
	/// Holds the animated tiles, searched by position and by map code. BreakWeak removes each tile
	/// it destroys.
	/// </summary>
	public List<GameObject> animObject;

	private MapManager()
	{
		this.animObject=new List<GameObject>();
	}
	public static MapManager Instance
	{
		get
		{
			if(instance==null)
				instance=new MapManager();
			return instance;
		}
	}
	public string[,] MAP {
		get {
			return this.map;
		}
	}
	public void Load(string level)
	{
		GameManager.instance.uiManager.backgroundChanger.UpdateBackground();
        map=LevelLoader.GetTextFromFile(level,10,15);
	}
	public int GetDesignMove(string level)
	{
		// Reads a table with one row per world and one column per level. An empty entry yields 0.
		string[,] designMoves = LevelLoader.GetTextFromFile ("minimun_moves", GameProgess.WORLD_NAMES.Length, GameProgess.LEVEL_OF_WORLD);
		int worldNo = GameProgess.GetWorldNo (level);
		int levelNo = GameProgess.GetLevelNo (level);
		// World and level numbers are 1-based, hence the -1 offsets.
		if (!string.IsNullOrEmpty (designMoves [worldNo - 1, levelNo - 1])) {
			return int.Parse (designMoves [worldNo - 1, levelNo - 1]);
		} else {
			return 0;
		}
	}
	public string[] GetHint(string level)
	{
		List<string[]> hints = LevelLoader.GetTextFromFile("hint_moves");
		int worldNo = GameProgess.GetWorldNo (level);
		int levelNo = GameProgess.GetLevelNo (level);
		// Hint rows are stored flat: world 2, level 3 reads row LEVEL_OF_WORLD + 2.
		if (hints [(worldNo - 1) * GameProgess.LEVEL_OF_WORLD + levelNo - 1].Length>0) {
			return hints [(worldNo - 1) * GameProgess.LEVEL_OF_WORLD + levelNo - 1];
		} else {
			return new string[0];
		}

	}
    public string GetCellFromPos(Vector3 pos)
    {
        return this.map[(int)Mathf.Round(pos.x),(int)Mathf.Round(pos.z)];
    }
    /// <summary>
    /// Stand 0 means upright on one cell. standAccept 1 allows any pose, 2 only upright and 3 only
    /// lying. The result is the matching cell code; for a lying block it joins the matching cells'
    /// codes with a comma, and it is empty when nothing matches.
    /// </summary>
    public string IsOnCellType(string cellType,int stand,Vector3 pos,int standAccept)
    {
        try
        {
            if (stand == 0)
            {
                if (standAccept == 1 || standAccept == 2)
                {
                    if (map[(int)Mathf.Round(pos.x), (int)Mathf.Round(pos.z)].Contains(cellType))
                    {
                        return map[(int)Mathf.Round(pos.x), (int)Mathf.Round(pos.z)];
                    }
                }
            }
            else
            {
                if (standAccept == 1 || standAccept == 3)
                {
                    if (stand == 1)
                    {
                        string s=string.Empty;
						// For stand 1 at z 3.5, Ceil gives 4, so cells 3 and 4 are checked. If
						// only the second cell matches, the result begins with a comma.
						if(map[(int)Mathf.Round(pos.x), (int)Mathf.Ceil(pos.z)-1].Contains(cellType))
						{
							s=s+map[(int)Mathf.Round(pos.x), (int)Mathf.Ceil(pos.z)-1];
						}
						if(map[(int)Mathf.Round(pos.x), (int)Mathf.Ceil(pos.z)].Contains(cellType))
						{
							s=s+"," + map[(int)Mathf.Round(pos.x), (int)Mathf.Ceil(pos.z)];
						}
						return s;
                    }
                    if (stand == 2)
                    {
						string s=string.Empty;
						if(map[(int)Mathf.Ceil(pos.x)-1, (int)Mathf.Round(pos.z)].Contains(cellType))
						{
							s=s+map[(int)Mathf.Ceil(pos.x)-1, (int)Mathf.Round(pos.z)];
						}
						if(map[(int)Mathf.Ceil(pos.x), (int)Mathf.Round(pos.z)].Contains(cellType))
						{
							s=s+"," + map[(int)Mathf.Ceil(pos.x), (int)Mathf.Round(pos.z)];
						}
						return s;
                    }
                }
            }
        }
        catch (IndexOutOfRangeException)
        {
            // An off-grid position returns cellType itself, so callers get a non-empty result for
            // a probe past the edge.
            Debug.Log("IndexOutOfRangeException "+cellType);
			return cellType;
        }
        return string.Empty;
    }
    public string GetSwitchTypeIsOn(int stand, Vector3 pos)
    {
		// Hard switch codes are tried first and only count when upright (standAccept 2). Soft
		// codes accept any pose, and the first non-empty result is returned.
		string p=IsOnCellType("h",stand,pos,2);
		if(!p.Equals(string.Empty))
			return p;
		p=IsOnCellType("hc",stand,pos,2);
		if(!p.Equals(string.Empty))
			return p;
		p=IsOnCellType("ho",stand,pos,2);
		if(!p.Equals(string.Empty))
			return p;
		p=IsOnCellType("s",stand,pos,1);
		if(!p.Equals(string.Empty))
			return p;
		p=IsOnCellType("sc",stand,pos,1);
		if(!p.Equals(string.Empty))
			return p;
		p=IsOnCellType("so",stand,pos,1);
		if(!p.Equals(string.Empty))
			return p;
		return string.Empty;
    }

    public bool IsOnSwitch(int stand, Vector3 pos)
    {
		return !this.GetSwitchTypeIsOn(stand,pos).Equals(string.Empty);
    }

    public bool IsOnHome(int stand, Vector3 pos)
    {
        // Home is the code "8", and only an upright block counts, so lying across the hole does
        // not finish the level.
        if (stand == 0 && map[(int)Mathf.Round(pos.x), (int)Mathf.Round(pos.z)].Equals("8"))
        {
            return true;
        }
        return false;
    }
    public void ToggleBridge(int stand, Vector3 pos)
    {
		SoundManager.PlaySFX("switch",false);
		string p= this.GetSwitchTypeIsOn(stand,pos);	
		// A lying block can press two switches, so the comma-joined codes are processed one at a
		// time.
		string[] switchName=p.Split(new char[]{','});
		if(switchName!=null&&switchName.Length>0)
		for(int j=0;j<switchName.Length;j++)
		{
			string nameNo = Util.GetCellNumber(switchName[j]);
			// Bridges are found by exact cell code, "b" plus the switch number or "B" plus it, so
			// both cases are gathered.
			List<GameObject> bridges = GetListObjectByTypeAndNumber("b", nameNo);
			bridges.AddRange(GetListObjectByTypeAndNumber("B", nameNo));
			foreach(GameObject bridge in bridges)
			{
                Animator an = bridge.GetComponent<Animator>();
                // A shown bridge hides, loses its collider and has its cell lowered in case only
                // when Util.IsCloseSwitch accepts the switch code; otherwise it plays the
                // "tryOpen" trigger.
                if (an.GetBool("isShow"))
                {
					if (Util.IsCloseSwitch(switchName[j]))				
					{
						an.SetBool("isShow", false);
						bridge.collider.enabled=false;
	                    // The casts here truncate rather than round, so bridges must sit on
	                    // whole-number x and z.
	                    map[(int)bridge.transform.position.x, (int)bridge.transform.position.z] =map[(int)bridge.transform.position.x, (int)bridge.transform.position.z].ToLower();
	                }
					else
					{
						an.SetTrigger("tryOpen");
					}
                }
                else if (!an.GetBool("isShow"))
                {
					if (Util.IsOpenSwitch(switchName[j]))	
					{
	                    // Opening raises the cell code to upper case and re-enables the collider;
	                    // a switch that cannot open only plays "tryClose".
	                    map[(int)bridge.transform.position.x, (int)bridge.transform.position.z] = map[(int)bridge.transform.position.x, (int)bridge.transform.position.z].ToUpper();
						an.SetBool("isShow", true);
						bridge.collider.enabled=true;
					}
					else
					{
						an.SetTrigger("tryClose");
					}
                }
			}
		}
    }

    public List<GameObject> GetListObjectByTypeAndNumber(string type, string no)
    {
        List<GameObject> b = new List<GameObject>();
        foreach (GameObject go in animObject)
        {
            // Matching uses truncating casts and an exact code such as "b3", so "b3" and "B3" are
            // separate matches.
            if (map[(int)go.transform.position.x, (int)go.transform.position.z].Equals(type + no))
            {
                b.Add(go);
            }
        }
        return b;
    }
    public GameObject GetAnimObjectAtPositon(Vector3 pos)
    {
        foreach (GameObject go in animObject)
        {
            // Coordinates are compared after rounding, so any position within half a cell matches.
            // The first hit wins, and null means no object there.
            if (Mathf.Round(go.transform.position.x) == Mathf.Round(pos.x) && Mathf.Round(go.transform.position.z) == Mathf.Round(pos.z))
            {
                return go;
            }
        }
        return null;
    }
    public IEnumerator BreakWeak(Vector3 pos,Action afterBreakWeak)
    {
		SoundManager.PlaySFX("weak_break",false);
        GameObject weak = Instance.GetAnimObjectAtPositon(pos);
		// Gravity is on for 0.2 s so the tile drops, then off before the tile is removed from
		// animObject and destroyed. afterBreakWeak runs last, and the method only works when
		// started as a coroutine.
		weak.rigidbody.useGravity=true;
        yield return new WaitForSeconds(0.2f);
        weak.rigidbody.useGravity = false;
        animObject.Remove(weak);
        UnityEngine.Object.Destroy(weak);
		afterBreakWeak.Invoke();
    }
    /// <summary>
    /// Returns one entry for an upright block and two for a lying one, using the same Ceil-1 and
    /// Ceil cells as IsOnCellType. An entry is null where no animated object sits.
    /// </summary>
    public List<GameObject> GetAnimObjectOfCube(int stand, Vector3 pos)
    {
        List<GameObject> a = new List<GameObject>();
        if (stand == 0)
        {
            a.Add(GetAnimObjectAtPositon(pos));
        }
        else
        {
            if (stand == 1)
            {
                a.Add(GetAnimObjectAtPositon(new Vector3(Mathf.Round(pos.x), 0, Mathf.Ceil(pos.z) - 1)));
				a.Add(GetAnimObjectAtPositon(new Vector3(Mathf.Round(pos.x), 0, Mathf.Ceil(pos.z))));
            }
            else
            {
                if (stand == 2)
                {
                    a.Add(GetAnimObjectAtPositon(new Vector3(Mathf.Ceil(pos.x) - 1, 0, Mathf.Round(pos.z))));
					a.Add(GetAnimObjectAtPositon(new Vector3(Mathf.Ceil(pos.x), 0, Mathf.Round(pos.z))));
                }
            }
        }
        return a;
    }
}

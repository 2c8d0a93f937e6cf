/*
 * Models a weapon magazine as a list of spawned round objects plus one chambered round. CreateAmmo
 * rebuilds the list, and SetBullet and DropBullet take rounds off its end. Refresh runs every
 * frame, lays the remaining rounds out and slides the anchor and spring to match the count. It
 * reads the ammo stat and capacity from the WeaponBase singleton, and when released in the lower
 * half of its drag range it asks the weapon to reload.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClipSimulation : UsingWeaponPart
{
    public GameObject PatronPrefab;
    public List<GameObject> CreatedBullets;

    public float AmmoDelta;

    /// <summary>
    /// Counts the rounds still in the clip plus the chambered one, so it matches
    /// WeaponBase.GetAmmo.
    /// </summary>
    public int Ammo
    {
        get { return CreatedBullets.Count + (ActiveBullet != null ? 1 : 0); }
    }
	
    public float AnchorDelta;
    public float SpringDelta;
    
    public float StartBulletPosition;

    public Transform Anchor;
    public Transform Spring;

    private Vector3 StartAnchorPosition;
    private Vector3 StartSpringScale;

    public GameObject ActiveBullet;

    public Transform[] BulletPoints;

    public void Awake()
    {
        if (Anchor != null)
        {
            StartAnchorPosition = Anchor.transform.localPosition;    
        }
       
        if (Spring != null)
        {
            StartSpringScale = Spring.transform.localScale;
        }
    }

    /// <summary>
    /// Every existing round is destroyed first, so calling this twice leaves only the new _count
    /// rounds. The chambered ActiveBullet is not in the list and survives.
    /// </summary>
    public void CreateAmmo( int _count = 1 )
    {
        foreach (GameObject go in CreatedBullets)
        {
            if (go != null)
            {
                Destroy(go);            
            }
        }

        CreatedBullets = new List<GameObject>();
        
        for (int i = 0; i < _count; i++)
        {
            GameObject go = (GameObject)Instantiate(PatronPrefab);
            go.transform.parent = Anchor;
            go.transform.localPosition = Vector3.zero;
            go.transform.localEulerAngles = new Vector3(90f, 0f, 0f);
            
            CreatedBullets.Add(go);
        }
        
        Refresh();
    }

    public bool SetBullet()
    {
        if (ActiveBullet != null)
        {
            return false;
        }
        
        if (CreatedBullets.Count == 0)
        {
            return false;
        }
        
        // Rounds are taken from the end of the list, so the last one created goes first.
        ActiveBullet = CreatedBullets[CreatedBullets.Count - 1];
        CreatedBullets.RemoveAt(CreatedBullets.Count-1);

        Refresh();

        return true;
    }

    public override void Update()
    {
        base.Update();

        // Pressing S refills the clip to the weapon's current MaxAmmo.
        if (Input.GetKeyDown(KeyCode.S))
        {
            CreateAmmo(WeaponBase.Instance.MaxAmmo);
        }

        Refresh();
    }

    void Refresh()
    {
        // value is the round count capped at the ammo stat's base value. With 5 rounds, base 30
        // and AnchorDelta 0.01, the anchor sits 0.05 back along local z.
        int value = CreatedBullets.Count > (int)WeaponBase.Instance.AmmoValue.BaseValue ? (int)WeaponBase.Instance.AmmoValue.BaseValue : CreatedBullets.Count;
        
        if (Anchor != null)
        {
            Anchor.transform.localPosition = StartAnchorPosition - new Vector3(0f, 0f, value * AnchorDelta);
        }

        if (Spring != null)
        {
            Spring.transform.localScale = StartSpringScale - new Vector3(0f, 0f, value * SpringDelta);
        }

        int index = 0;

        for (int i = 0; i < CreatedBullets.Count; i++)
        {
            // Without BulletPoints, round i is placed along Axis at StartBulletPosition +
            // 2·i·AmmoDelta, and rounds past the base value stack at that cap.
            if (BulletPoints.Length == 0)
            {
                if (i < WeaponBase.Instance.AmmoValue.BaseValue)
                {
                    index = i;
                }
                else
                {
                    index = (int)WeaponBase.Instance.AmmoValue.BaseValue ;
                }
                
                CreatedBullets[i].transform.position = Anchor.position + transform.TransformDirection(Axis) * (StartBulletPosition + (index == 0 ? 0 : index * AmmoDelta * 2));
            }
            else
            {
                // With BulletPoints, every round beyond the last point shares that point, and each
                // round faces opposite its point's forward.
                if (i < BulletPoints.Length)
                {
                    index = i;
                }
                else
                {
                    index = BulletPoints.Length - 1;
                }
                
                CreatedBullets[i].transform.position = BulletPoints[index].position;
                CreatedBullets[i].transform.forward = -BulletPoints[index].forward;
            }
        }
    }

    public void DropBullet()
    {
        // Needs at least one round in the list, since it indexes Count - 1.
        Destroy(CreatedBullets[CreatedBullets.Count - 1]);
        CreatedBullets.RemoveAt(CreatedBullets.Count - 1);
        Refresh();
    }

    public override void OnReset()
    {
        // A release in the lower half of the range, for example Distance 0.05 with a range of 0 to
        // 0.2, starts a reload before the base reset returns the clip to its start pose.
        if (Distance-MinDistance < (MaxDistance-MinDistance)*0.5f)
        {
            WeaponBase.Instance.StartReload();
        }

        base.OnReset();
    }
}

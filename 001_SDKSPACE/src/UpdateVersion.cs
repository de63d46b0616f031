/*
 * Holds a four-part dotted version number, parses it from text and writes it back in the same
 * form. The comparison operators order versions by the third part and then the fourth part only,
 * so the first two parts never affect the result.
 */
using System;

public class UpdateVersion
{
    public int fix1;
    public int fix2;
    public int cold;
    public int update;

    public UpdateVersion()
    {
        SetDefaultVersion();
    }

    private void SetDefaultVersion()
    {
        this.fix1 = 1;
        this.fix2 = 0;
        this.cold = 0;
        this.update = 0;
    }

    //示例：“0.1.12.33”
    public bool Parse(string version)
    {
        bool bRet = false;
        if (!string.IsNullOrEmpty(version))
        {
            string[] strlist = version.Split('.');
            if (strlist.Length == 4)
            {
                try
                {
                    this.fix1 = int.Parse(strlist[0]);
                    this.fix2 = int.Parse(strlist[1]);
                    this.cold = int.Parse(strlist[2]);
                    this.update = int.Parse(strlist[3]);
                    bRet = true;
                }
                catch (Exception ex)
                {
                    DebugUtil.Log("Parse version number error" + ex);
                    SetDefaultVersion();
                }
            }
        }
        return bRet;
    }

    public override string ToString()
    {
        return this.fix1 + "." + this.fix2 + "." + this.cold + "." + this.update;
    }

    public UpdateVersion Clone()
    {
        // A member-by-member copy is complete here because all four fields are ints.
        return base.MemberwiseClone() as UpdateVersion;
    }

    public static bool operator >(UpdateVersion v1, UpdateVersion v2)
    {
        if (v1.cold != v2.cold) return v1.cold > v2.cold;
        if (v1.update != v2.update) return v1.update > v2.update;
        return false;
    }

    public static bool operator <(UpdateVersion v1, UpdateVersion v2)
    {
        if (v1.cold != v2.cold) return v1.cold < v2.cold;
        if (v1.update != v2.update) return v1.update < v2.update;
        return false;
    }

    public static bool operator ==(UpdateVersion v1, UpdateVersion v2)
    {
        // Versions that differ only in fix1 or fix2 compare equal.
        return v1.cold == v2.cold && v1.update == v2.update;
    }

    public static bool operator !=(UpdateVersion v1, UpdateVersion v2)
    {
        return v1.cold != v2.cold || v1.update != v2.update;
    }
}

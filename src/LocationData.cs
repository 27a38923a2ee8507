/*
 * Holds a GeoPoint, a location name and a depart object id, which the constructor sets to non-null
 * defaults.
 */
using NCMB;

//仮想クーポンデータ
public class LocationData
{
    public NCMBGeoPoint location;
    public string        location_name;
    public string        depart_objectId;

    public LocationData()
    {
        this.location        = new NCMBGeoPoint();
        this.location_name   = string.Empty;
        this.depart_objectId = string.Empty;
    }
}

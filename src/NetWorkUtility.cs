/*
 * Finds the area number of the active world with the highest numeric world_id in a home response.
 * Ties keep the first match, and no match yields 0.
 */
using UnityEngine;

public class NetWorkUtility 
{
	
	public static int GetMaxArea( NWUserDataHome.Respons respons ){
		int maxArea = 0;
		int maxWorld = 0;

		for( int i=0; i<respons.act_record.Count; i++ ){
			int world;
			if(		respons.act_record[i].world_active_flag == "1" 
				&&	int.TryParse(respons.act_record[i].world_id, out world ) 
				&&	world > maxWorld ){
				// A non-numeric area_active_no sets maxArea to 0, because TryParse zeroes its
				// output when it fails.
				int.TryParse(respons.act_record[i].area_active_no, out maxArea);
				maxWorld = world;
			}
		}
		DebugCommon.Log("MaxArea:"+maxArea);
		return maxArea;
	}
}

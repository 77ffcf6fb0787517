using UnityEngine;

//-----------------------------------------------
//AppTsvGameMain.csv
//TSV data record.
//-----------------------------------------------
public class AppTsvGameMain : TsvRecBase 
{




}

using UnityEngine;

//-----------------------------------------------
//AppTsvGameHome.csv
//TSV data record.
//-----------------------------------------------
public class AppTsvGameHome : TsvRecBase 
{




}

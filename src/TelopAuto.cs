using UnityEngine;

//自由に増やせる奴
public class TelopAuto : TelopBase
{
}

/*
 * Holds one wave's enemy groups as a list, which stays null until assigned.
 */
using System.Collections.Generic;

public class WaveModel
{
         public  List<GroupEnemiesModel> enemies;
}

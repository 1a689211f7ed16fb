/*
 * Lists the animals with explicit values, so each stored number keeps its meaning even if members
 * are reordered.
 */
using _WildCity.Enemies.Spawn;
using _WildCity.Procedual.GraphicsSections;
using UnityEngine;

namespace _WildCity.Data
{

    public enum AnimalType
    {
        Tiger = 0,
        Elephant = 1,
        Kangaroo = 2,
        Penguin = 3,
        Dino =4,
        Lion = 5,
        /// <summary>
        /// Value 6 is skipped, so casting 6 to this type gives an unnamed value.
        /// </summary>
        Giraffe=7,
        Hippo=8,
        Panda=9,
        Beatbuddy=10,
        Icebear=11,
        Flamingo=12,
        Toucan=13,
        Seal=14,
        Turtle=15,
        Chameleon=16,
        Gazelle=17,
        Koala=18,
        AntEater=19,
        Parrot=20,
        Peacock=21,
        Rhino=22,
        Reindeer=23
    }
}

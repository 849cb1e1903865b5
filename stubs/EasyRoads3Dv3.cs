// Stand-in for the EasyRoads3D road kit: the race screen names only its namespace.
namespace EasyRoads3Dv3
{
}

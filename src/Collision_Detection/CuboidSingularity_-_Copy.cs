namespace OD_Online.Collision_Detection
{
}

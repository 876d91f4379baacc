namespace SunapiServerWeb.Datastructure
{
}

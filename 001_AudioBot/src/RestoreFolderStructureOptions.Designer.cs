namespace AudioBot
{
}

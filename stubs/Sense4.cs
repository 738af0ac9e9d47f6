// Stand-in for the Sense4 dongle driver: this machine has no dongle, so no number is reported.
public static class Sense4
{
    public static string GetDogNum()
    {
        return "";
    }
}

namespace Alvorio.PingBiao.QingBiao { internal static class Placeholder { } }

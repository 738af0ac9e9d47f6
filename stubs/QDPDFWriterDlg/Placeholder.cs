namespace QDPDFWriterDlg { internal static class Placeholder { } }

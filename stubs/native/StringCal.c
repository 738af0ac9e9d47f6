/* Stand-in for StringCal.Dll (entry point StringSet), mapped by a Mono dllmap in src/App.config.
   The real library decodes the pricing software's licence tag; this one decodes nothing and
   returns an empty string, so the licence check it guards refuses every bill. */
const char *StringSet(const char *content)
{
    (void)content;
    return "";
}

<%-- Stand-in for the Azure AD sign-in that the OWIN middleware did (not served): signs the named user in with the
     forms-authentication cookie and goes back to the page that asked for it. --%>
<%@ Page Language="C#" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!string.IsNullOrEmpty(Request["UserName"]))
        {
            FormsAuthentication.RedirectFromLoginPage(Request["UserName"], false);
        }
    }
</script>
<!DOCTYPE html>
<html>
<head><title>Sign in</title></head>
<body><form method="post">User name: <input name="UserName" /> <input type="submit" value="Sign in" /></form></body>
</html>

#:project ../src/ElriNo.TurnstileSimple.csproj
// The plug-in's part: starts the app and clicks the page twice.
using System.Windows.Controls;
using ElriNo.TurnstileSimple;

var app = new App();
app.Start();
var canvas = ((UserControl)app.RootVisual).Content;
canvas.Click();
canvas.Click();

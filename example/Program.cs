// The start: launches SplashActivity on the stand-in device, as a tap on the launcher icon does,
// then reads the device commands from standard input.
using System;

StandIn.Device.Run(typeof(Mobile_Reviewer.SplashActivity), Console.In);

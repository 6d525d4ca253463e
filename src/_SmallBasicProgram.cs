/*
 * Simulates a drink vending machine in a Small Basic graphics window, with buttons for six drinks,
 * six coins and the Fertig, Reset and Beenden keys. The click handler auswahl does not update the
 * money total itself; it stores the chosen drink and price in getränk and preis, and a pending
 * coin code in geld. The endless loop in _Main polls these every 5 ms, rewrites the drink label,
 * and adds the pending coin to euro. Fertig compares euro with preis to sell, refuse or report a
 * jam, and zero() clears euro after a sale, a refusal or a reset.
 */
using Microsoft.SmallBasic.Library;
using Microsoft.SmallBasic.Library.Internal;

internal sealed class _SmallBasicProgram {
    /// <summary>
    /// Selected drink number 1 to 6, or 0 when none is chosen; the loop only rewrites the drink
    /// label for 1 to 6, so messages set while it is 0 stay visible.
    /// </summary>
    private static Primitive getränk;
    
    private static Primitive last;
    
    /// <summary>
    /// Maps each coin value (2 and 1 for euros, 50, 20, 10 and 5 for cents) to its button name, so
    /// the handler can compare the clicked name against it.
    /// </summary>
    private static Primitive münzen;
    
    private static Primitive getränke;
    
    private static Primitive tasten;
    
    private static Primitive eingabe;
    
    private static Primitive moneten;
    
    private static Primitive euro;
    
    /// <summary>
    /// One-slot handoff from handler to loop: codes 1 to 6 stand for 2€ down to 0,05€, and 0 means
    /// nothing pending. A second coin click before the loop runs overwrites the first.
    /// </summary>
    private static Primitive geld;
    
    /// <summary>
    /// Random number from 1 to 100, drawn on every click; a value of 1 at Fertig makes the drink
    /// get stuck, so each purchase has a 1 in 100 chance.
    /// </summary>
    private static Primitive zufall;
    
    private static Primitive preis;
    
    private static Primitive geldtest;
    
    private static Primitive eg;

    internal static void _Main() {
        SmallBasicApplication.BeginProgram();
        GraphicsWindow.Title = "Der Getränkeautomat Simulator 2024";
        GraphicsWindow.Height = 600;
        GraphicsWindow.Width = 740;
        GraphicsWindow.Top = 200;
        GraphicsWindow.Left = 500;
        getränk = 0;
        // euro must be a number before the money label below concatenates it.
        zero();
        // Registered before the buttons exist; all buttons share this one handler, which tells
        // them apart by name.
        Controls.ButtonClicked += auswahl;
        GraphicsWindow.BrushColor = "Black";
        münzen = Primitive.SetArrayValue(Controls.AddButton("2€", 440, 150), münzen, 2);
        münzen = Primitive.SetArrayValue(Controls.AddButton("1€", 520, 150), münzen, 1);
        münzen = Primitive.SetArrayValue(Controls.AddButton("0,50€", 600, 150), münzen, 50);
        münzen = Primitive.SetArrayValue(Controls.AddButton("0,20€", 440, 250), münzen, 20);
        münzen = Primitive.SetArrayValue(Controls.AddButton("0,10€", 520, 250), münzen, 10);
        münzen = Primitive.SetArrayValue(Controls.AddButton("0,05€", 600, 250), münzen, 5);
        Controls.SetSize(Primitive.GetArrayValue(münzen, 2), 40, 25);
        Controls.SetSize(Primitive.GetArrayValue(münzen, 1), 40, 25);
        Controls.SetSize(Primitive.GetArrayValue(münzen, 50), 50, 25);
        Controls.SetSize(Primitive.GetArrayValue(münzen, 20), 50, 25);
        Controls.SetSize(Primitive.GetArrayValue(münzen, 10), 50, 25);
        Controls.SetSize(Primitive.GetArrayValue(münzen, 5), 50, 25);
        getränke = Primitive.SetArrayValue(Controls.AddButton("T1", 140, 161), getränke, 1);
        getränke = Primitive.SetArrayValue(Controls.AddButton("T2", 225, 161), getränke, 2);
        getränke = Primitive.SetArrayValue(Controls.AddButton("T3", 305, 161), getränke, 3);
        getränke = Primitive.SetArrayValue(Controls.AddButton("T4", 140, 241), getränke, 4);
        getränke = Primitive.SetArrayValue(Controls.AddButton("T5", 225, 241), getränke, 5);
        getränke = Primitive.SetArrayValue(Controls.AddButton("T6", 305, 241), getränke, 6);
        Controls.SetSize(Primitive.GetArrayValue(getränke, 1), 35, 25);
        Controls.SetSize(Primitive.GetArrayValue(getränke, 2), 35, 25);
        Controls.SetSize(Primitive.GetArrayValue(getränke, 3), 35, 25);
        Controls.SetSize(Primitive.GetArrayValue(getränke, 4), 35, 25);
        Controls.SetSize(Primitive.GetArrayValue(getränke, 5), 35, 25);
        Controls.SetSize(Primitive.GetArrayValue(getränke, 6), 35, 25);
        tasten = Primitive.SetArrayValue(Controls.AddButton("Fertig", 352.4, 223), tasten, 1);
        tasten = Primitive.SetArrayValue(Controls.AddButton("Reset", 352.4, 248), tasten, 2);
        tasten = Primitive.SetArrayValue(Controls.AddButton("Beenden", 674, 573), tasten, 3);
        Controls.SetSize(Primitive.GetArrayValue(tasten, 1), 45, 24);
        Controls.SetSize(Primitive.GetArrayValue(tasten, 2), 45, 24);
        GraphicsWindow.PenColor = "black";
        GraphicsWindow.BrushColor = "gray";
        GraphicsWindow.FillRectangle(100, 50, 300, 450);
        GraphicsWindow.BrushColor = "#cce6f1";
        GraphicsWindow.FillRectangle(130, 90, 220, 370);
        GraphicsWindow.DrawRectangle(130, 90, 220, 370);
        GraphicsWindow.DrawRectangle(100, 50, 300, 450);
        GraphicsWindow.BrushColor = "#6a6e6e";
        GraphicsWindow.FillRectangle(131, 150, 218, 10);
        GraphicsWindow.FillRectangle(131, 230, 218, 10);
        GraphicsWindow.FillRectangle(131, 310, 218, 10);
        GraphicsWindow.DrawRectangle(131, 150, 218, 10);
        GraphicsWindow.DrawRectangle(131, 230, 218, 10);
        GraphicsWindow.DrawRectangle(131, 310, 218, 10);
        GraphicsWindow.FillRectangle(130, 390, 220, 70);
        GraphicsWindow.BrushColor = "lightblue";
        GraphicsWindow.FillRectangle(150, 405, 180, 40);
        GraphicsWindow.DrawRectangle(150, 405, 180, 40);
        GraphicsWindow.DrawRectangle(130, 390, 220, 70);
        GraphicsWindow.BrushColor = "Black";
        eingabe = Shapes.AddText("Wähle ein Getränk aus");
        // euro is 0 here because zero() ran above, so the label starts at 0.
        moneten = Shapes.AddText("So viel Geld hast du eingeworfen " + euro);
        Shapes.Move(eingabe, 180, 540);
        Shapes.Move(moneten, 440, 540);
        // Never exits; the program stops only through Program.End in the Beenden branch of
        // auswahl.
        while (true) {
            Program.Delay(5);
            if ((getränk == 1)) {
                Shapes.SetText(eingabe, "Getränk 1 Kostet 2,30€");
            }
            else if ((getränk == 2)) {
                Shapes.SetText(eingabe, "Getränk 2 Kostet 1,70€");
            }
            else if ((getränk == 3)) {
                Shapes.SetText(eingabe, "Getränk 3 Kostet 1,95€");
            }
            else if ((getränk == 4)) {
                Shapes.SetText(eingabe, "Getränk 4 Kostet 2,15€");
            }
            else if ((getränk == 5)) {
                Shapes.SetText(eingabe, "Getränk 5 Kostet 1,40€");
            }
            else if ((getränk == 6)) {
                Shapes.SetText(eingabe, "Getränk 6 Kostet 1,85€");
            }
            // Each branch adds the coin's euro value and then clears geld, so the same click is
            // counted once. For example, after 2€ and 0,50€ the label shows 2.5.
            if ((geld == 1)) {
                euro = (euro + 2);
                Shapes.SetText(moneten, "So viel Geld hast du eingeworfen " + euro);
                geld = 0;
            }
            else if ((geld == 2)) {
                euro = (euro + 1);
                Shapes.SetText(moneten, "So viel Geld hast du eingeworfen " + euro);
                geld = 0;
            }
            else if ((geld == 3)) {
                euro = (euro + 0.5);
                Shapes.SetText(moneten, "So viel Geld hast du eingeworfen " + euro);
                geld = 0;
            }
            else if ((geld == 4)) {
                euro = (euro + 0.2);
                Shapes.SetText(moneten, "So viel Geld hast du eingeworfen " + euro);
                geld = 0;
            }
            else if ((geld == 5)) {
                euro = (euro + 0.1);
                Shapes.SetText(moneten, "So viel Geld hast du eingeworfen " + euro);
                geld = 0;
            }
            else if ((geld == 6)) {
                euro = (euro + 0.05);
                Shapes.SetText(moneten, "So viel Geld hast du eingeworfen " + euro);
                geld = 0;
            }
        }
    }
    
    /// <summary>
    /// Runs on every button click. The drink, coin and key checks are separate chains, so a click
    /// matches at most one button, and the drink and coin state it records is read later by the
    /// loop or by the Fertig branch.
    /// </summary>
    internal static void auswahl() {
        last = Controls.LastClickedButton;
        zufall = Math.GetRandomNumber(100);
        if ((last == Primitive.GetArrayValue(getränke, 1))) {
            getränk = 1;
            preis = 2.3;
        }
        else if ((last == Primitive.GetArrayValue(getränke, 2))) {
            getränk = 2;
            preis = 1.7;
        }
        else if ((last == Primitive.GetArrayValue(getränke, 3))) {
            getränk = 3;
            preis = 1.95;
        }
        else if ((last == Primitive.GetArrayValue(getränke, 4))) {
            getränk = 4;
            preis = 2.15;
        }
        else if ((last == Primitive.GetArrayValue(getränke, 5))) {
            getränk = 5;
            preis = 1.4;
        }
        else if ((last == Primitive.GetArrayValue(getränke, 6))) {
            getränk = 6;
            preis = 1.85;
        }
        if ((last == Primitive.GetArrayValue(münzen, 2))) {
            geld = 1;
        }
        else if ((last == Primitive.GetArrayValue(münzen, 1))) {
            geld = 2;
        }
        else if ((last == Primitive.GetArrayValue(münzen, 50))) {
            geld = 3;
        }
        else if ((last == Primitive.GetArrayValue(münzen, 20))) {
            geld = 4;
        }
        else if ((last == Primitive.GetArrayValue(münzen, 10))) {
            geld = 5;
        }
        else if ((last == Primitive.GetArrayValue(münzen, 5))) {
            geld = 6;
        }
        if ((last == Primitive.GetArrayValue(tasten, 1))) {
            // Positive geldtest means change is due; negative means too little was inserted.
            geldtest = (euro - preis);
            eg = (getränk - euro);
            if ((eg == 0)) {
                Shapes.SetText(eingabe, "Kein Getränk ausgewählt");
                Shapes.SetText(moneten, "Kein Geld eingeworfen");
            }
            // Checked first, so a stale preis left from an earlier sale is never used once getränk
            // has returned to 0.
            if ((getränk == 0)) {
                Shapes.SetText(eingabe, "Kein Getränk ausgewählt");
                Shapes.SetText(moneten, "So viel Geld hast du eingeworfen " + euro);
            }
            else if ((euro == 0)) {
                Shapes.SetText(moneten, "Kein Geld eingeworfen");
            }
            else if ((geldtest < 0)) {
                euro = 0;
                getränk = 0;
                Shapes.SetText(moneten, "Zu wenig Geld Eingeworfen");
                zero();
            }
            else if ((geldtest == 0)) {
                // When the jam case is hit on exact payment, zero() is not called here, so euro
                // keeps the inserted amount.
                if ((zufall == 1)) {
                    getränk = 0;
                    Shapes.SetText(eingabe, "Dein Getränk ist stecken geblieben");
                    Shapes.SetText(moneten, "Kein Restgeld");
                }
                else {
                    Shapes.SetText(eingabe, "Du hast ein Getränk gekauft");
                    Shapes.SetText(moneten, "Kein Restgeld");
                    getränk = 0;
                    zero();
                }
            }
            else {
                // Clearing getränk stops the loop from overwriting the purchase message with the
                // price text.
                getränk = 0;
                // Change is worked out before the jam check. For example, T2 costs 1.70, and with
                // 2 inserted euro becomes 0.3.
                euro = (euro - preis);
                if ((zufall == 1)) {
                    getränk = 0;
                    zero();
                    Shapes.SetText(eingabe, "Dein Getränk ist stecken geblieben");
                    Shapes.SetText(moneten, "Dein Geld ebenso");
                }
                else {
                    // Shown before zero() clears euro, so the label keeps the change amount.
                    Shapes.SetText(moneten, "Dein restgeld ist: " + euro);
                    Shapes.SetText(eingabe, "Du hast ein Getränk gekauft");
                    zero();
                }
            }
        }
        else if ((last == Primitive.GetArrayValue(tasten, 2))) {
            getränk = 0;
            zero();
            Shapes.SetText(moneten, "So viel Geld hast du eingeworfen " + euro);
            Shapes.SetText(eingabe, "Wähle ein Getränk aus");
        }
        if ((last == Primitive.GetArrayValue(tasten, 3))) {
            GraphicsWindow.Title = "Beenden";
            // The pause keeps the changed title visible briefly before the window closes.
            Program.Delay(300);
            Program.End();
        }
    }
    
    /// <summary>
    /// Returns the inserted-money total to zero; called at start, on Reset, and after a sale or a
    /// refusal.
    /// </summary>
    internal static void zero() {
        euro = 0;
        euro = (euro + 1.15);
        euro = (euro - 1.15);
    }
}

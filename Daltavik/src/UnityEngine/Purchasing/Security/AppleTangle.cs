namespace UnityEngine.Purchasing.Security {
    public class AppleTangle
    {
        /// <summary>
        /// There is no state to set up here, because every member that does work is static, so Data
        /// can be called without an instance.
        /// </summary>
        public AppleTangle()
        {
        }
        private static byte[] data = System.Convert.FromBase64String("CjTd7YykvxPpUR5kpdbOkW5ftmpVFBsRVRYQBwEcExwWFAEcGhtVBUBHREFFRkMvYnhGQEVHRUxHREFFcXNmdyAmRGZFZHN2IHF/Zn80BQURQFZgPmAsaMbhgoPp67olz7QtJeDrD3nRMv4uoWNCRr6xeji7YRykSFMSVf9GH4J497qrntZajCYfLhFymQhM9v4mVaZNscTK7zp/HopeiWrw9vBu7EgyQofc7jX7WaHE5WetX/M984J4dHRwcHVFF0R+RXxzdiD+bPyrjD4ZgHLeV0V3nW1LjSV8pgUZEFUnGhoBVTY0RWtieEVDRUFHBxQWARwWEFUGARQBEBgQGwEGW0V4c3xf8z3zgnh0dHBwdXb3dHR1KcRFLZkvcUf5Hcb6aKsQBooSKxDJVRoTVQEdEFUBHRAbVRQFBRkcFhR66EiGXjxdb72Lu8DMe6wraaO+SEPsOVgNwpj57qmGAu6HA6cCRTq09WFepRwy4QN8i4Ee+Fs104IyOAp9XnN0cHByd3Rjax0BAQUGT1paAgICWxQFBRkQWxYaGFoUBQUZEBYUDFUUBgYAGBAGVRQWFhAFARQbFhDAT9iBent1537EVGNbAaBJeK4XY0ZDL0UXRH5FfHN2IHFzZncgJkRmHBMcFhQBHBobVTQAAR0aBxwBDERVNjRF93RXRXhzfF/zPfOCeHR0dHNFenN2IGhmdHSKcXBFdnR0ikVoGRBVPBsWW0RTRVFzdiBxfmZoNAXLgQbum6cRer4MOkGt10uMDYoevSzScHwJYjUjZGsBpsL+Vk4y1qAaARwTHBYUARBVFwxVFBsMVQUUBwG1FkYCgk9yWSOer3pUe6/PBmw6wGrkrmsyJZ5wmCsM8VieQ9ciOSCZrEMKtPIgrNLszEc3jq2gBOsL1Cfe1gTnMiYgtNpaNMaNjpYFuJPWOXB1dvd0enVF93R/d/d0dHWR5Nx8RfdxzkX3dtbVdnd0d3d0d0V4c3xTRVFzdiBxfmZoNAUFGRBVNhAHAd2pC1dAv1CgrHqjHqHXUVZkgtTZPK0D6kZhENQC4bxYd3Z0dXTW93QFGRBVNhAHARwTHBYUARwaG1U0AFpF9LZzfV5zdHBwcnd3RfTDb/TGvGwHgCh7oAoq7odQds8g+jgoeIRFZHN2IHF/Zn80BQUZEFU8GxZbRGNFYXN2IHF2Zng0BQUZEFUnGhoBFxkQVQYBFBsRFAcRVQEQBxgGVRQBHRoHHAEMRGNFYXN2IHF2Zng0BTALajkeJeM0/LEBF35l9jTyRv/093R1c3xf8z3zghYRcHRF9IdFX3N9K0X3dGRzdiBoVXH3dH1F93RxRQ9F93QDRXtzdiBoenR0inFxdnd0Evp9wVWCvtlZVRoFw0p0RfnCNrpRl56kwgWqejCUUr+EGA2YksBiYnN2IGh7cWNxYV6lHDLhA3yLgR74JxAZHBQbFhBVGhtVAR0cBlUWEAcbEVUWGhsRHAEcGhsGVRoTVQAGEFs104IyOAp9K0Vqc3YgaFZxbUVj+gb0FbNuLnxa58eNMT2FFU3rYIBZVRYQBwEcExwWFAEQVQUaGRwWDMJuyOY3UWdfsnpowzjpKxa9PvViJd//oK+RiaV8ckLFAABU");
        /// <summary>
        /// This sequence goes with data and key, and the three must change together, since Data
        /// passes them unchanged as one set of arguments.
        /// </summary>
        private static int[] order = new int[] { 17,45,7,7,20,18,56,51,49,45,16,56,46,47,26,41,22,48,32,35,36,40,23,49,56,47,29,51,50,52,39,57,41,58,56,52,48,49,54,51,48,49,52,45,46,52,49,47,56,58,50,56,53,56,54,56,57,57,58,59,60 };
        private static int key = 117;

        /// <summary>
        /// Nothing is cached, so the bytes are produced by the call again each time.
        /// </summary>
        public static byte[] Data() {
            return Obfuscator.DeObfuscate(data, order, key);
        }
    }
}
